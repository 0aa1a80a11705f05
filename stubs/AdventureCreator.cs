// Stand-in for Adventure Creator (namespace AC), as the game's scripts call it: actions and action
// lists, parameters, constant IDs, global and local variables, KickStarter's input and settings,
// sounds and 2D cameras. There is no editor here; scene-building code registers the variables.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AC
{
    public enum ActionCategory
    {
        Custom
    }

    public enum VariableLocation
    {
        Component
    }

    public enum VariableType
    {
        Boolean,
        Integer,
        String,
        Float,
        GameObject
    }

    public enum InputMethod
    {
        MouseAndKeyboard,
        TouchScreen
    }

    public interface ITranslatable
    {
        string GetTranslatableString(int index);
        int GetTranslationID(int index);
    }

    public class ActionParameter
    {
        public int ID;
        public GameObject gameObject;
    }

    public abstract class Action
    {
        public bool isRunning;
        public bool willWait;
        public float defaultPauseTime = 0.1f;

        public virtual ActionCategory Category => ActionCategory.Custom;
        public virtual string Title => "";
        public virtual string Description => "";

        public virtual float Run() => 0f;
        public virtual void Skip() => Run();
        public virtual void Reset(ActionList actionList) => isRunning = false;
        public virtual void AssignValues(List<ActionParameter> parameters) { }

        /// <summary>The component on the parameter with that ID, else on the object whose ConstantID has that ID, else the field.</summary>
        protected T AssignFile<T>(List<ActionParameter> parameters, int parameterID, int constantID, T field, bool allowDuplicates = false) where T : Component
        {
            ActionParameter parameter = parameterID < 0 ? null : parameters?.FirstOrDefault(p => p.ID == parameterID);
            if (parameter != null && parameter.gameObject != null)
            {
                return parameter.gameObject.GetComponent<T>();
            }
            if (constantID != 0)
            {
                ConstantID found = Object.FindObjectsOfType<ConstantID>().FirstOrDefault(c => c.constantID == constantID);
                if (found != null) return found.GetComponent<T>();
            }
            return field;
        }
    }

    /// <summary>Runs its actions in order; an action whose Run returns more than 0 runs again after that much time.</summary>
    public class ActionList : MonoBehaviour
    {
        public List<Action> actions = new List<Action>();
        public List<ActionParameter> parameters = new List<ActionParameter>();

        public void Interact() => StartCoroutine(RunActions());

        /// <summary>Stops the list where it is and resets each action.</summary>
        public void Kill()
        {
            StopAllCoroutines();
            foreach (Action action in actions) action.Reset(this);
        }

        private IEnumerator RunActions()
        {
            foreach (Action action in actions)
            {
                action.AssignValues(parameters);
                for (float wait = action.Run(); wait > 0f; wait = action.Run())
                {
                    yield return new WaitForSeconds(wait);
                }
            }
        }
    }

    public class ActionListStarter : MonoBehaviour
    {
        public List<ActionList> actionLists = new List<ActionList>();

        public void RunActionLists()
        {
            foreach (ActionList list in actionLists) list.Interact();
        }
    }

    public class ConstantID : MonoBehaviour
    {
        public int constantID;
    }

    public class GameCamera2D : MonoBehaviour { }

    public class RememberVariables : MonoBehaviour
    {
        public bool LoadedData;
    }

    public class RuntimeLanguages : MonoBehaviour { }

    public class Sound : MonoBehaviour
    {
        /// <summary>The clip last given to Play; there is no audio here.</summary>
        public AudioClip lastClip;

        public void Play(AudioClip clip, bool loop = false, int samplePoint = 0) => lastClip = clip;
    }

    public class PlayerInput
    {
        public Vector2 mousePosition;
        public int touchCount;

        public Vector2 GetMousePosition() => mousePosition;
        public int InputTouchCountDelegate() => touchCount;
    }

    public class SettingsManager
    {
        public InputMethod inputMethod;
    }

    public static class KickStarter
    {
        public static PlayerInput playerInput { get; private set; } = new PlayerInput();
        public static SettingsManager settingsManager { get; private set; } = new SettingsManager();
        public static RuntimeLanguages runtimeLanguages;

        internal static void Reset()
        {
            playerInput = new PlayerInput();
            settingsManager = new SettingsManager();
            runtimeLanguages = null;
        }
    }

    [System.Serializable]
    public class GVar
    {
        public int id;
        public string label;
        public VariableType type;
        public bool updateLinkOnStart;
        /// <summary>The outside value this variable is linked to, or null when it has none.</summary>
        public GVar link;
        public int translationID;

        public int IntegerValue;
        public float FloatValue;
        public string TextValue = "";
        public Vector3 Vector3Value;
        public GameObject GameObjectValue;
        public Object UnityObjectValue;

        public GVar(int id, string label, VariableType type)
        {
            this.id = id;
            this.label = label;
            this.type = type;
        }

        /// <summary>Kept in IntegerValue: 1 is true.</summary>
        public bool BooleanValue
        {
            get => IntegerValue == 1;
            set => IntegerValue = value ? 1 : 0;
        }

        /// <summary>Copies the linked value into this variable.</summary>
        public void Download(VariableLocation location, Component variables)
        {
            if (link != null) link.CopyValuesTo(this);
        }

        /// <summary>Copies this variable's value to its link.</summary>
        public void Upload(VariableLocation location, Component variables)
        {
            if (link != null) CopyValuesTo(link);
        }

        /// <summary>There are no languages beyond the original here, so there is nothing to translate.</summary>
        public void CreateRuntimeTranslations() { }

        /// <summary>Nothing here resets variables to a backup, so there is nothing to keep.</summary>
        public void BackupValue() { }

        public string GetTranslatableString(int index) => TextValue;
        public int GetTranslationID(int index) => translationID;

        private void CopyValuesTo(GVar target)
        {
            target.IntegerValue = IntegerValue;
            target.FloatValue = FloatValue;
            target.TextValue = TextValue;
            target.Vector3Value = Vector3Value;
            target.GameObjectValue = GameObjectValue;
            target.UnityObjectValue = UnityObjectValue;
        }
    }

    public static class GlobalVariables
    {
        /// <summary>The game's global variables, as the editor's Variables Manager holds them.</summary>
        public static readonly List<GVar> vars = new List<GVar>();

        public static GVar GetVariable(int id, bool isLocal = false) => vars.FirstOrDefault(v => v.id == id);
        public static GVar GetVariable(string label, bool isLocal = false) => vars.FirstOrDefault(v => v.label == label);
    }

    public static class LocalVariables
    {
        /// <summary>The scene's local variables.</summary>
        public static readonly List<GVar> localVars = new List<GVar>();

        public static GVar GetVariable(string label) => localVars.FirstOrDefault(v => v.label == label);
    }
}
