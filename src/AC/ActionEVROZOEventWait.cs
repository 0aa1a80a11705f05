/*
 * Holds an action list until a chosen EVROZO event is posted, using the same reflective lookup of
 * EventContainer fields and event type names as the post action. On its first Run it subscribes
 * OnEventInvoke through EventAggregator.Subscribe, closed over the event's runtime type. It then
 * returns defaultPauseTime on every call, so the list keeps calling Run. When the event arrives,
 * the handler unsubscribes and sets isEventInvoked; the next Run clears the flags and returns 0.
 * Reset unsubscribes if the action is stopped while still waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using AC;
using SOLLETIX.Helpers;
using System;
using System.Reflection;
using System.Linq;

namespace AC
{
    [System.Serializable]
    public class ActionEVROZOEventWait : Action
    {
        public int fieldIndex = -1;
        public int eventIndex = -1;
        public int fieldIndexBefore = -1;
        public List<FieldInfo> eventFields;
        public List<EVROZOEvent> EVROZOEvents;
        public string fieldName;
        public string eventName;
        /// <summary>
        /// Set only by the handler. It is cleared when Run completes and in Reset, so the next run
        /// starts by waiting again.
        /// </summary>
        public bool isEventInvoked;

        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "EVROZO Event wait"; } }
        public override string Description { get { return ""; } }

        public override float Run()
        {
            PrepareAction();
            // isRunning is false only on the first call of a run, so the subscription is made once
            // per wait rather than on every poll.
            if (!isRunning)
            {
                OnFirstEnter();
                willWait = true;
                isRunning = true;
            }

            // Clears the running flags and isEventInvoked before returning 0, leaving the action
            // ready for another run.
            if (isEventInvoked)
            {
                willWait = false;
                isRunning = false;
                isEventInvoked = false;
                return 0f;
            }

            // While waiting, each call returns the base pause time, so the list calls Run again
            // after that delay.
            return defaultPauseTime;
        }

        private void PrepareAction()
        {
            if(eventFields == null)
            {
                SetupList();
            }

            if(EVROZOEvents == null)
            {
                EVROZOEvents = (List<EVROZOEvent>)eventFields[fieldIndex].GetValue(null);
            }
        }

        private void OnFirstEnter()
        {
            EventAggregatorMethodInvoke(EVROZOEvents[eventIndex], "Subscribe", "OnEventInvoke");
        }

        /// <summary>
        /// Stopping or resetting the list while this action waits removes its subscription, so a
        /// later event does not end the next run at once.
        /// </summary>
        public override void Reset(ActionList actionList)
        {
            // When isEventInvoked is already true, the handler has unsubscribed, so only a pending
            // subscription is removed here.
            if (isRunning && !isEventInvoked)
            {
                EventAggregatorMethodInvoke(EVROZOEvents[eventIndex], "Unsubscribe", "OnEventInvoke");
            }
            isEventInvoked = false;
            base.Reset(actionList);
        }

        /// <summary>
        /// Generic so it can be bound as Action&lt;object, T&gt; for whatever runtime type the
        /// event has. It unsubscribes before setting the flag that Run checks.
        /// </summary>
        private void OnEventInvoke<T>(object sender, T data)
        {
            EventAggregatorMethodInvoke(EVROZOEvents[eventIndex], "Unsubscribe", "OnEventInvoke");
            isEventInvoked = true;
        }

        private void EventAggregatorMethodInvoke(EVROZOEvent @event, string methodName, string delegateMethodName)
        {
            Type type = @event.GetType();
            // First closes EventAggregatorMethodInvokeGeneric over the event's runtime type, so
            // that inside it T is that type and the delegate can be typed Action<object, T>.
            MethodInfo methodToCall = GetType().GetMethod("EventAggregatorMethodInvokeGeneric", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(type);
            methodToCall.Invoke(this, new object[] { @event, methodName, delegateMethodName});
        }

        private void EventAggregatorMethodInvokeGeneric<T>(EVROZOEvent @event, string methodName, string delegateMethodName)
        {
            // Get method info
            Type type = @event.GetType();
            // Subscribe or Unsubscribe, closed over the same runtime type as the delegate built
            // from it.
            MethodInfo eventAggregatorMethodToCall = typeof(EventAggregator).GetMethod(methodName).MakeGenericMethod(type);
            // OnEventInvoke closed over the event's type. CreateDelegate binds it to this
            // instance, so the handler reads this action's fields.
            MethodInfo delegateMethodToCall = GetType().GetMethod(delegateMethodName, BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(type);

            // Create delegate for generic method type
            var targetDelegate = (Action<object, T>)Delegate.CreateDelegate(
                            typeof(Action<object, T>), 
                            this,
                            delegateMethodToCall);

            // Invoke
            eventAggregatorMethodToCall.Invoke(this, new object[] { targetDelegate });
        }

        /// <summary>
        /// Reflects the public fields of EventContainer. fieldIndex counts positions in this list.
        /// </summary>
        private void SetupList()
        {
            eventFields = typeof(EventContainer).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static).ToList();
            SetupIndexes();
        }

        private void SetupIndexes()
        {
            // Reloads the event list only when fieldName is found at a position other than
            // fieldIndex.
            if(IsCurrentIndexNotInList(eventFields?.Select(field => field.Name).ToList(), fieldName, ref fieldIndex))
            {
                fieldIndexBefore = fieldIndex;
                EVROZOEvents = (List<EVROZOEvent>)eventFields[fieldIndex].GetValue(null);
            }

            // eventIndex follows eventName by runtime type name, and stays unchanged when the
            // event list is null.
            IsCurrentIndexNotInList(EVROZOEvents?.Select(@event => @event.GetType().Name).ToList(), eventName, ref eventIndex);
        }

        /// <summary>
        /// Returns true only when it moves indexBefore to the first matching position other than
        /// the current one.
        /// </summary>
        private bool IsCurrentIndexNotInList(List<string> list, string nameToSearch, ref int indexBefore)
        {
            if(list == null)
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
