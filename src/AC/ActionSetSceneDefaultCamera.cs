/*
 * Sets the camera stack controller's default camera to a GameCamera2D. AssignValues resolves the
 * camera through AssignFile before Run passes it to SetDefaultCamera, and the action returns 0 so
 * it finishes immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using AC;
using SOLLETIX.Engine;

namespace AC
{
    [System.Serializable]
    public class ActionSetSceneDefaultCamera : Action
    {
        /// <summary>
        /// Parameter ID given to AssignFile. The default of -1 means no parameter has been chosen.
        /// </summary>
        public int DefaultCameraID = -1;
        public int DefaultCameraConstatntID = 0;
        public GameCamera2D DefaultCamera = null;

        public override ActionCategory Category { get { return ActionCategory.Custom; } }
        public override string Title { get { return "Set up default camera"; } }
        public override string Description { get { return ""; } }

        public override void AssignValues(List<ActionParameter> parameters)
        {
            // AssignFile's result replaces DefaultCamera, so Run uses the resolved camera.
            DefaultCamera = AssignFile<GameCamera2D>(parameters, DefaultCameraID, DefaultCameraConstatntID, DefaultCamera, allowDuplicates: true);

        }

        public override float Run()
        {
            SOLLETIXGameEngine.Instance.CameraStackController.SetDefaultCamera(DefaultCamera);

            // Returning 0 ends the action without waiting.
            return 0f;
        }

    }
}
