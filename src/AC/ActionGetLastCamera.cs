/*
 * Stores the GameObject of the camera returned by the stack controller's GetCamera into the global
 * variable with ID LAST_CAMERA_GLOBAL_VARIABLE_ID, then finishes at once.
 */
using SOLLETIX.Engine;
using UnityEngine;
using AC;

namespace AC
{
    [System.Serializable]
    public class ActionGetLastCamera : Action
    {       
        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "Get camera from stack"; } }
        public override string Description { get { return "Assign 'LastCamera' global variable with last game camera in stack"; } }


        public override float Run()
        {
            // Passing isLocal false selects the global variable with this ID rather than a
            // scene-local one.
            var gvar = GlobalVariables.GetVariable(SOLLETIXGameEngine.LAST_CAMERA_GLOBAL_VARIABLE_ID, isLocal: false);
            // Overwrites the variable's GameObject value on each run.
            gvar.GameObjectValue = SOLLETIXGameEngine.Instance.CameraStackController.GetCamera().gameObject;

            return 0f;
        }

    }
}
