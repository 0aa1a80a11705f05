/*
 * Holds AC 2D cameras in a stack behind a default camera. Cameras pushed with AddCamera are handed
 * back newest first, each removed as it is returned, and the default is handed back once none
 * remain.
 */
using AC;
using System;
using System.Collections.Generic;

namespace SOLLETIX.Systems.CameraChanges
{
    public class CameraStackController
    {
        private GameCamera2D _defaultCamera;
        private Stack<GameCamera2D> _gameCameraStack;


        public CameraStackController()
        {
            _gameCameraStack = new Stack<GameCamera2D>();
        }

        public void AddCamera(GameCamera2D camera)
        {
            _gameCameraStack.Push(camera);
        }

        public GameCamera2D GetCamera()
        {
            // SetDefaultCamera must run first; without a default this throws even when cameras are
            // stacked.
            if (_defaultCamera == null)
            {
                throw new Exception("Default Camera doesn`t assign!");
            }
            // With an empty stack the default is returned; otherwise the last added camera is popped.
            if (_gameCameraStack.Count == 0)
            {
                return _defaultCamera;
            }
            else
            {
                return _gameCameraStack.Pop();
            }
        }

        public void SetDefaultCamera(GameCamera2D camera)
        {
            _defaultCamera = camera;
        }

        public void ResetStack()
        {
            // Drops only the stacked cameras; the default camera is kept.
            _gameCameraStack.Clear();
        }
    }
}
