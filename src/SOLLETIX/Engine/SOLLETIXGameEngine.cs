/*
 * Scene-level engine component that reacts to a StartGameEvent by creating the taxi prefab once
 * and wiring it up: the prefab's GameCamera2D object goes into the taxi camera global variable,
 * and its canvas renders through the main camera. Awake registers the static instance and a fresh
 * camera stack, Start caches Camera.main, and the event subscription exists only while the
 * component is enabled.
 */
using AC;
using SOLLETIX.Engine.Events;
using SOLLETIX.Helpers;
using SOLLETIX.Systems.CameraChanges;
using UnityEngine;

namespace SOLLETIX.Engine
{
    public class SOLLETIXGameEngine : MonoBehaviour
    {
        public const int LAST_CAMERA_GLOBAL_VARIABLE_ID = 0;
        public const int TAXI_CAMERA_GLOBAL_VARIABLE_ID = 3;
        public const int TAXI_LOCATION_ADDRESS_VARIABLE_ID = 4;
        public const int TAXI_IS_PLOT_ADDRESS_VARIABLE_ID = 5;
        public const int MINIGAME_NAME_VARIABLE_ID = 6;
        public const int IS_DEMO_VARIABLE_ID = 28;


        [SerializeField]
        private GameObject _taxiPrefab;



        private Camera _mainCamera;
        private GameObject _taxiGameObject;

        private static SOLLETIXGameEngine _instance;

        public GameObject TaxiGameObject
        {
            get
            {
                if (_taxiGameObject is null)
                {
                    // Created on first access and reused afterwards, so this engine holds a single
                    // taxi instance.
                    _taxiGameObject = Instantiate(_taxiPrefab);
                }
                return _taxiGameObject;
            }
        }

        public static SOLLETIXGameEngine Instance
        {
            get
            {
                // Awake assigns this directly; before Awake runs, the first read falls back to a
                // scene search, which gives null when no engine exists.
                _instance = _instance == null ? FindObjectOfType<SOLLETIXGameEngine>() : _instance;
                return _instance;
            }
        }

        public CameraStackController CameraStackController { get; private set; }

        #region Mono Behaviour's methods
        public void Awake()
        {
            CameraStackController = new CameraStackController();

            _instance = this;
        }

        public void Start()
        {
            // Keeps a camera that is already set. If a StartGameEvent is handled before Start, the
            // canvas receives a null camera.
            _mainCamera = _mainCamera ?? Camera.main;
        }

        private void OnEnable()
        {
            EventAggregator.Subscribe<StartGameEvent>(OnStartGame);
        }

        private void OnDisable()
        {
            EventAggregator.Unsubscribe<StartGameEvent>(OnStartGame);
        }
        #endregion

        #region Delegate's methods
        private void OnStartGame(object sender, StartGameEvent @event)
        {
            SetUpTaxiPrefab();
        }

        /// <summary>
        /// Setting up the camera and canvas references in the taxi prefab.
        /// </summary>
        private void SetUpTaxiPrefab() 
        {
            // GetComponentInChildren also checks the root object. The prefab must contain a
            // GameCamera2D, or the .gameObject access throws.
            var taxiCamera = TaxiGameObject.GetComponentInChildren<GameCamera2D>().gameObject;
            var taxiVariable = GlobalVariables.GetVariable(TAXI_CAMERA_GLOBAL_VARIABLE_ID);
            taxiVariable.GameObjectValue = taxiCamera;
            var taxiCanvas = TaxiGameObject.GetComponentInChildren<UnityEngine.Canvas>();
            if (taxiCanvas != null)
            {
                taxiCanvas.worldCamera = _mainCamera;
            }
        }
        #endregion
    }
}
