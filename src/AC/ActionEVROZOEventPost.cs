/*
 * Posts an EVROZO event through EventAggregator, found entirely by reflection. The list of events
 * is a static List<EVROZOEvent> field of EventContainer, and an event within it is chosen by its
 * runtime type name. On first use, Run calls ActionSetUp, which builds the field list and recovers
 * fieldIndex and eventIndex from the stored fieldName and eventName. It then reads the event list,
 * closes EventAggregator.Post over the chosen event's runtime type, and invokes it with this
 * action as the sender.
 */
using System.Collections.Generic;
using UnityEngine;
using AC;
using SOLLETIX.Helpers;
using System.Reflection;
using System;
using System.Linq;

namespace AC
{
    [System.Serializable]
    public class ActionEVROZOEventPost : Action
    {
        /// <summary>
        /// Position in eventFields. It must be valid by the time ActionSetUp reads the event list,
        /// whether it was set directly or recovered from fieldName.
        /// </summary>
        public int fieldIndex = -1;
        public int eventIndex = -1;
        /// <summary>
        /// Records fieldIndex each time SetupIndexes moves it to a new position.
        /// </summary>
        public int fieldIndexBefore = -1;
        /// <summary>
        /// Null until SetupList runs. This null check is what triggers the reflection setup in
        /// ActionSetUp.
        /// </summary>
        public List<FieldInfo> eventFields;
        public List<EVROZOEvent> EVROZOEvents;
        /// <summary>
        /// Names used to recover fieldIndex and eventIndex when positions in the reflected lists
        /// differ from the stored indices.
        /// </summary>
        public string fieldName;
        public string eventName;

        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "EVROZO Event post"; } }
        public override string Description { get { return ""; } }

        public override float Run()
        {
            ActionSetUp();
            EventAggregatorMethodInvoke(EVROZOEvents[eventIndex], "Post");

            return 0f;
        }

        /// <summary>
        /// Builds the field list before reading the event list, because the read indexes
        /// eventFields by fieldIndex.
        /// </summary>
        private void ActionSetUp()
        {
            if (eventFields == null)
            {
                SetupList();
            }

            if (EVROZOEvents == null)
            {
                // GetValue(null) reads a static field, so fieldIndex must point at a static
                // List<EVROZOEvent> field.
                EVROZOEvents = (List<EVROZOEvent>)eventFields[fieldIndex].GetValue(null);
            }
        }

        private void EventAggregatorMethodInvoke(EVROZOEvent @event, string methodName)
        {
            Type type = @event.GetType();
            // Post is closed over the event's runtime type, not over EVROZOEvent.
            MethodInfo methodToCall = typeof(EventAggregator).GetMethod(methodName).MakeGenericMethod(type);
            // Passes this action as the first argument, the sender, and the event as the second.
            methodToCall.Invoke(this, new object[] { this, @event});
        }

        private void SetupList()
        {
            // Collects EventContainer's public fields in reflection order. fieldIndex refers to
            // positions in this list.
            eventFields = typeof(EventContainer).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static).ToList();
            SetupIndexes();
        }

        private void SetupIndexes()
        {
            // The list is reloaded here only when fieldName sits at a different position. If it is
            // already at fieldIndex, the call returns false and EVROZOEvents keeps its value; if
            // that value is null, ActionSetUp reads it afterwards.
            if (IsCurrentIndexNotInList(eventFields?.Select(field => field.Name).ToList(), fieldName, ref fieldIndex))
            {
                fieldIndexBefore = fieldIndex;
                EVROZOEvents = (List<EVROZOEvent>)eventFields[fieldIndex].GetValue(null);
            }

            // The event is matched by its runtime type name. When EVROZOEvents is null, the helper
            // gets a null list and eventIndex is left unchanged.
            IsCurrentIndexNotInList(EVROZOEvents?.Select(@event => @event.GetType().Name).ToList(), eventName, ref eventIndex);
        }

        /// <summary>
        /// Returns true only when it moved indexBefore. A null list, a null or empty name, no
        /// match, or a match at the current index all return false and leave the index as it was.
        /// </summary>
        private bool IsCurrentIndexNotInList(List<string> list, string nameToSearch, ref int indexBefore)
        {
            if (list == null)
            {
                return false;
            }

            if (nameToSearch == null || nameToSearch == string.Empty)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                string item = list[i];
                // Skipping the current index means duplicate names move the index forward. With
                // the name at positions 1 and 3 and an index of 1, position 1 is passed over and
                // the index becomes 3.
                if (item == nameToSearch && indexBefore != i)
                {
                    indexBefore = i;
                    return true;
                }
            }

            return false;
        }
    }
}
