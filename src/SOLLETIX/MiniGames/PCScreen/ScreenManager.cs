/*
 * Shows the PC minigame's screens and tracks its progress. An OpenGameEvent with one of the two
 * known names picks the office or home config, loads that PC's saved state variable, and builds
 * the screen for that state. Screens report finished stages with PCScreenStageFinished. The
 * manager keeps only the highest state reached, maps it to an index in the config's Screens list,
 * and instantiates a new background and foreground screen only when that index changes.
 */
using System.Collections.Generic;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Handles PC office screen.
    /// </summary>
    public class ScreenManager : MonoBehaviour
    {
        #region CONSTS

        /// <summary>
        /// Only these two minigame names start this manager; SelfStart ignores any other name.
        /// </summary>
        private const string MINIGAME_NAME_OFFICE = "OfficePCScreen";
        private const string MINIGAME_NAME_HOME = "HomePCScreen";

        #endregion
        #region SERIALIZABLE_FIELDS

        [SerializeField] private PCScreenConfig _officeScreenConfig;
        [SerializeField] private PCScreenConfig _homeScreenConfig;

        #endregion

        #region PRIVATE_FIELDS
        
        private PCScreenConfig _currentScreenConfig;
        
        /// <summary>
        /// Index into the current config's Screens list, set only by SetScreenIndex.
        /// </summary>
        private int _currentScreenIndex;
        
        /// <summary>
        /// Global variable holding the highest PCState reached, so progress survives between
        /// openings.
        /// </summary>
        private AC.GVar _currentPCStateAC;

        private GameObject _currentScreenObject;
        /// <summary>
        /// Set by InitScreenObject to the shown screen, so a later stage reaches it through SetPCState.
        /// </summary>
        private PCScreenBase _currentScreen;
        private GameObject _backgroundScreenObject;
        private PCScreenBase _backgroundScreen;
        /// <summary>
        /// Every screen instantiated since the last clean; screens are hidden on change and
        /// destroyed only on the next start or on disable.
        /// </summary>
        private List<GameObject> _screens;

        #endregion

        #region EVENT_FUNCTIONS

        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            // Created here, before any start, so CleanScreensPool always has a list to walk.
            _screens = new List<GameObject>();
            EventAggregator.Subscribe<OpenGameEvent>(StartGame);
            EventAggregator.Subscribe<PCScreenStageFinished>(SetNextScreen);
        }
        
        /// <summary>
        /// Unbinds from events.
        /// </summary>
        private void OnDisable()
        {
            EventAggregator.Unsubscribe<OpenGameEvent>(StartGame);
            EventAggregator.Unsubscribe<PCScreenStageFinished>(SetNextScreen);
            CleanScreensPool();
        }
        #endregion

        #region PRIVATE_FUNCTIONS

        private void StartGame(object sender, OpenGameEvent eventData)
        {
            SelfStart(eventData.MinigameName);
        }
        
        /// <summary>
        /// Saves the highest reached state to the global variable.
        /// </summary>
        /// <param name="pcState"> Value to save in the global variable.</param>
        private void SetPCState(PCState pcState)
        {
            // Progress never goes back: if the saved value is Unzip (3) and Copy (2) arrives, it
            // stays 3.
            _currentPCStateAC.IntegerValue = Mathf.Max((int) pcState, _currentPCStateAC.IntegerValue);
            if (_currentScreen != null)
            {
                // Keeps the live screen's state current, so a screen that replays its state (such
                // as the file commander on flash insert) sees the newest stage.
                _currentScreen.CurrentPCState = (PCState) _currentPCStateAC.IntegerValue;
            }
        }
        
        private void SelfStart(string minigameName)
        {
            if (minigameName.Equals(MINIGAME_NAME_OFFICE) || minigameName.Equals(MINIGAME_NAME_HOME))
            {
                _currentScreenConfig = minigameName.Equals(MINIGAME_NAME_OFFICE) ? _officeScreenConfig : _homeScreenConfig;
                _currentPCStateAC = AC.GlobalVariables.GetVariable(_currentScreenConfig.SaveVariableName);
                // Each start destroys the previous screens and begins again from index 0 before
                // ResetScreen builds new ones.
                CleanScreensPool();
                CleanScreenObjects();
                SetScreenIndex(PCState.Start); 
                ResetScreen();
            }
        }
        

        /// <summary>
        /// Cleans current screens.
        /// </summary>
        private void CleanScreenObjects()
        {
            // On the first start there is no current screen yet; the background object is set at
            // the same time as the current one.
            if (_currentScreenObject != null)
            {
                _currentScreenObject.SetActive(false);
                _backgroundScreenObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clean all screen objects.
        /// </summary>
        private void CleanScreensPool()
        {
            for (int a = 0; a < _screens.Count; a++)
            {
                if (_screens[a] != null)
                {
                    Destroy(_screens[a]);
                }
            }
            _screens.Clear();
        }

        /// <summary>
        /// Hides or sets not active all screen objects.
        /// </summary>
        private void HideScreenObjects()
        {
            // Older screens stay in the pool, only hidden, so several inactive copies can build up
            // until the next CleanScreensPool.
            for (int a = 0; a < _screens.Count; a++)
            {
                if (_screens[a] != null)
                {
                    _screens[a].SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Sets next screen to display.
        /// </summary>
        private void ResetScreen()
        {
            CleanScreenObjects();
            HideScreenObjects();
            // The background is built before the foreground; both use the same
            // _currentScreenIndex.
            _backgroundScreenObject = InitScreenObject(out _backgroundScreen, true);
            _currentScreenObject = InitScreenObject(out _currentScreen, false);
        }
        
        /// <summary>
        /// Instantiates screen for its type.
        /// </summary>
        /// <param name="screenBase">Instantiated screen object.</param>
        /// <param name="isBackground">Is it background none interactive screen.</param>
        /// <returns>Instantiated object.</returns>
        private GameObject InitScreenObject(out PCScreenBase screenBase, bool isBackground)
        {
            // Instantiated under this transform with local placement (worldPositionStays false),
            // using the entry at the current index.
            GameObject loadedObject = Instantiate(isBackground ? _currentScreenConfig.Screens[_currentScreenIndex].BackgroundScreen : _currentScreenConfig.Screens[_currentScreenIndex].ScreenObject , transform,false);
            // Objects without a PCScreenBase are still shown and pooled, but get no place, state
            // or Init.
            if (loadedObject.TryGetComponent(out screenBase))
            {
                
                screenBase.PCPlaceType = _currentScreenConfig.PCType;
                // Screens receive the saved state, not the stage just reported, so they start from
                // the highest progress reached.
                screenBase.CurrentPCState = (PCState)_currentPCStateAC.IntegerValue;
                screenBase.Init();
            }
            _screens.Add(loadedObject);
            return loadedObject;
        }
        
       
        /// <summary>
        /// Sets next stage.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="eventData">Event data.</param>
        private void SetNextScreen(object sender, PCScreenStageFinished eventData)
        {
            // For example, at Login (1) a reported Copy (2) keeps index 1 and leaves the commander
            // in place, while Upload (4) moves to index 2 and rebuilds the screens.
            SetPCState(eventData.PCState);
            int previousScreenIndex = _currentScreenIndex;
            SetScreenIndex((PCState)_currentPCStateAC.IntegerValue);
            if (previousScreenIndex != _currentScreenIndex)
            {
                ResetScreen();
            }
        }
        
        
        /// <summary>
        /// Sets current screen index.
        /// </summary>
        /// <param name="pcState">Target PCState.</param>
        private void SetScreenIndex(PCState pcState)
        {
            // Several states share one screen: Login, Copy and Unzip use index 1, and PassCode,
            // Choice and Finish use index 4. The config's Screens list needs at least five entries
            // for the later states.
            switch (pcState)
            {
                case PCState.Start:
                    _currentScreenIndex = 0;
                    break;
                case PCState.Login:
                    _currentScreenIndex = 1;
                    break;
                case PCState.Copy:
                case PCState.Unzip:
                    _currentScreenIndex = 1;
                    break;
                case PCState.Upload:
                    _currentScreenIndex = 2;
                    break;
                case PCState.Captcha:
                    _currentScreenIndex = 3;
                    break;
                case PCState.PassCode:
                case PCState.Choice:
                case PCState.Finish:
                    _currentScreenIndex = 4;
                    break;
                // Any unlisted value leaves the index unchanged.
                default:
                    break;
            }
        }
        #endregion
    }
}
