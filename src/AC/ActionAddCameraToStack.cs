/*
 * An Adventure Creator action that passes a GameCamera2D to the engine's camera stack controller
 * through AddCamera. AssignValues runs before Run and resolves the camera through AssignFile, so
 * Run uses whatever camera is in the field at that point.
 */
using System.Collections.Generic;
using UnityEngine;
using AC;
using SOLLETIX.Engine;

namespace AC
{
    [System.Serializable]
    public class ActionAddCameraToStack : Action
    {
        /// <summary>
        /// Parameter ID given to AssignFile. At -1, the default, no parameter has been chosen for
        /// the camera.
        /// </summary>
        public int CameraToAddID = -1;
        public int CameraToAddConstatntID = 0;
        public GameCamera2D CameraToAdd = null;

        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "Add camera to stack"; } }
        public override string Description { get { return ""; } }

        public override void AssignValues(List<ActionParameter> parameters)
        {
            // AssignFile receives the parameter ID, the constant ID and the current field. Its
            // result replaces CameraToAdd, so the field holds the resolved camera by the time Run
            // reads it.
            CameraToAdd = AssignFile<GameCamera2D>(parameters, CameraToAddID, CameraToAddConstatntID, CameraToAdd, allowDuplicates: true);

        }

        public override float Run()
        {
            SOLLETIXGameEngine.Instance.CameraStackController.AddCamera(CameraToAdd);

            // Returning 0 ends the action without a pause.
            return 0f;
        }

    }
}
