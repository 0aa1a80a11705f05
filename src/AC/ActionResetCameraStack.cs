/*
 * Clears the engine's camera stack through the controller's ResetStack and returns 0, so the
 * action finishes without pausing.
 */
using UnityEngine;
using AC;
using SOLLETIX.Engine;

namespace AC
{
    [System.Serializable]
    public class ActionResetCameraStack : Action
    {
        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "Reset camera stack"; } }
        public override string Description { get { return ""; } }


        public override float Run()
        {
            SOLLETIXGameEngine.Instance.CameraStackController.ResetStack();
            return 0f;
        }

    }
}
