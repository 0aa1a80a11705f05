/*
 * Runs the file-transfer stage of the PC minigame. Toolbar clicks arrive as
 * ToolBarButtonClickedEvent, and each long step (copy, unzip, upload after the captcha) shows the
 * ProgressBar and hands it a callback to run when the bar fills. Each finished step is announced
 * with PCScreenStageFinished, so ScreenManager can advance the saved state. Which toolbar buttons
 * are enabled depends on PCPlaceType, on CurrentPCState, and on the flash drive's global variables
 * read through FlashDrive. Init needs both properties set first, and inserting or removing the
 * flash drive replays the current state to refresh the buttons.
 */
using System.Collections.Generic;
using SOLLETIX.Helpers;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Controller for file commander minigame.
    /// </summary>
    public class FileCommanderController : PCScreenBase
    {
        #region SERIALIZABLE_FIELDS

        /// <summary>
        /// Used by position, so the inspector order matters: index 0 is the button CopyFile
        /// disables, index 3 the one UnzipFile disables, and index 4 the one UploadFile disables.
        /// </summary>
        [SerializeField] private List<ToolbarButton> _toolbarButtons;

        /// <summary>
        /// Reads the flash-inserted and file-exists global variables, so it must be initialized
        /// before any button state is computed.
        /// </summary>
        [SerializeField] private FlashDrive _flashDrive;
        
        [SerializeField] private PCFolder _pcFolder;

        /// <summary>
        /// Hidden until a step starts, and hidden again when ProgressBarFinishedEvent arrives.
        /// </summary>
        [SerializeField] private ProgressBar _progressBar;

        /// <summary>
        /// Supplies the progress texts for each step and the global variable names FlashDrive looks
        /// up.
        /// </summary>
        [SerializeField] private FileCommanderConfig _fileCommanderConfig;

        #endregion

        #region EVENT_FUNCTIONS
        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            EventAggregator.Subscribe<ToolBarButtonClickedEvent>(OnToolButtonClicked);
            // ProgressBar posts this after running its callback, so the bar hides only once the
            // step's result is already applied.
            EventAggregator.Subscribe<ProgressBarFinishedEvent>(CloseProgressBar);
            EventAggregator.Subscribe<CaptchaPuzzleFinishEvent>(FinishCaptchaAndUpload);
            EventAggregator.Subscribe<FileCommanderFlashUpdate>(OnFlashUpdated);
        }
        
        /// <summary>
        /// Unbinds from events.
        /// </summary>
        private void OnDisable()
        {
            EventAggregator.Unsubscribe<ToolBarButtonClickedEvent>(OnToolButtonClicked);
            EventAggregator.Unsubscribe<ProgressBarFinishedEvent>(CloseProgressBar);
            EventAggregator.Unsubscribe<CaptchaPuzzleFinishEvent>(FinishCaptchaAndUpload);
            EventAggregator.Unsubscribe<FileCommanderFlashUpdate>(OnFlashUpdated);
        }
        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Initialization
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Must come before ResetScreen, because SetStartScreen queries the flash variables
            // that Initialize fetches; without it those lookups would have no variables to read.
            _flashDrive.Initialize(_fileCommanderConfig, PCPlaceType);
            ResetScreen();
        }
        #endregion

        #region PRIVATE_FUNCTIONS

        /// <summary>
        /// Resets screen before any states
        /// </summary>
        private void ResetScreen()
        {
            // Every button starts disabled, so only the ones SetPCState turns back on are
            // clickable.
            foreach (var toolbarButton in _toolbarButtons)
            {
                toolbarButton.SetInteractable(false);
            }
            _progressBar.gameObject.SetActive(false);
            SetPCState();
        }
        
        /// <summary>
        /// Sets start screen depending on place and type of stage.
        /// </summary>
        private void SetStartScreen()
        {
            // At the office the copy goes from PC to flash: the zip is shown on the PC, and Copy
            // is enabled only when the flash is in the office PC and does not yet hold the file.
            // At home it goes the other way: Copy is enabled only when the flash is in the home PC
            // and already holds the file.
            switch (PCPlaceType)
            {
                case PCType.Office:
                    _pcFolder.ShowZip();
                    _toolbarButtons[0].SetInteractable(_flashDrive.IsFlashInserted() == FlashState.OfficeInserted && !_flashDrive.IsFileExists());
                    break;
                case PCType.Home:
                    _toolbarButtons[0].SetInteractable(_flashDrive.IsFlashInserted() == FlashState.HomeInserted && _flashDrive.IsFileExists());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set PC stage
        /// </summary>
        private void SetPCState()
        {
            // Replays the saved stage so a reopened screen matches progress; for example, Unzip
            // shows zip and file and enables button 4 through UnzipFileAction. Start, PassCode,
            // Choice and Finish leave all buttons disabled.
            switch (CurrentPCState)
            {
                case PCState.Login:
                    SetStartScreen();
                    break;
                case PCState.Copy:
                    // Re-running CopyFileAction posts Copy again; ScreenManager keeps only the
                    // highest state, so this does not move the game backwards.
                    CopyFileAction();
                    break;
                case PCState.Unzip:
                    UnzipFileAction();
                    break;
                case PCState.Upload:
                    _pcFolder.ShowZip();
                    _pcFolder.ShowFile();
                    break;
                case PCState.Captcha:
                    _pcFolder.ShowZip();
                    _pcFolder.ShowFile();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when any of the tool bar buttons is clicked.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="eventData">Event data.</param>
        private void OnToolButtonClicked(object sender, ToolBarButtonClickedEvent eventData)
        {
            switch (eventData.ActionType)
            {
                // Move and Zip are accepted but do nothing here.
                case ToolButtonActionType.Move:
                case ToolButtonActionType.Zip:
                    break;
                case ToolButtonActionType.Copy:
                    CopyFile();
                    break;
                case ToolButtonActionType.Unzip:
                    UnzipFile();
                    break;
                case ToolButtonActionType.UploadToCloud:
                    UploadFile();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies zip to PC.
        /// </summary>
        private void CopyFile()
        {
            _toolbarButtons[0].SetInteractable(false);
            // ProgressBar subscribes only while enabled, so it is activated before the event is
            // posted; otherwise the start event would not reach it.
            _progressBar.gameObject.SetActive(true);
            // ProgressBar fills for five seconds, then calls CopyFileAction and posts
            // ProgressBarFinishedEvent.
            EventAggregator.Post(this, new ProgressBarStartedEvent(_fileCommanderConfig.CopyProgressText,CopyFileAction));
        }

        /// <summary>
        /// Action after the copy is done.
        /// </summary>
        private void CopyFileAction()
        {
            _pcFolder.ShowZip();
            // At the office the file lands on the flash drive: SetFileExists writes the global
            // variable and shows the zip there. At home the file lands on the PC, and button 3
            // (unzip) becomes clickable.
            switch (PCPlaceType)
            {
                case PCType.Office:
                    _flashDrive.SetFileExists();
                    break;
                case PCType.Home:
                    _toolbarButtons[3].SetInteractable(true);
                    break;
            }
            // ScreenManager maps Copy to the same screen index as Login, so this commander stays
            // on screen.
            EventAggregator.Post(this, new PCScreenStageFinished(PCState.Copy));
        }
        
        /// <summary>
        /// Unzips the file on the PC.
        /// </summary>
        private void UnzipFile()
        {
            _toolbarButtons[3].SetInteractable(false);
            _progressBar.gameObject.SetActive(true);
            EventAggregator.Post(this, new ProgressBarStartedEvent(_fileCommanderConfig.UnzipProgressText,UnzipFileAction));
        }
        
        
        /// <summary>
        /// Action after unzipping is done.
        /// </summary> 
        private void UnzipFileAction()
        {
            _pcFolder.ShowZip();
            _pcFolder.ShowFile();
            // Enables button 4 (upload) once the file is extracted.
            _toolbarButtons[4].SetInteractable(true);
            EventAggregator.Post(this, new PCScreenStageFinished(PCState.Unzip));
        }

        /// <summary>
        /// Uploads file to cloud.
        /// </summary>
        private void UploadFile()
        { 
            // Upload runs no progress bar here; it only reports the Upload stage, which
            // ScreenManager maps to screen index 2. The actual upload progress starts in
            // FinishCaptchaAndUpload.
            _toolbarButtons[4].SetInteractable(false);
            EventAggregator.Post(this, new PCScreenStageFinished(PCState.Upload));
        }
        
        /// <summary>
        /// Initiates captcha close and upload after the captcha is solved.
        /// </summary> 
        private void FinishCaptchaAndUpload(object sender, CaptchaPuzzleFinishEvent eventData)
        {
            _pcFolder.ShowZip();
            _pcFolder.ShowFile();
            ((CaptchaController)sender).gameObject.SetActive(false);
            _progressBar.gameObject.SetActive(true);
            // CloseCommander runs when the upload bar is full, which ends this screen's stage.
            EventAggregator.Post(this, new ProgressBarStartedEvent(_fileCommanderConfig.UploadProgressText,CloseCommander));
        }
        
        /// <summary>
        /// Closes the progress bar panel.
        /// </summary>
        private void CloseProgressBar(object sender, ProgressBarFinishedEvent eventData)
        {
            _progressBar.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Closes the file commander.
        /// </summary>
        private void CloseCommander()
        {
           // Reports Captcha before hiding itself, so ScreenManager advances the state while this
           // object is still active.
           EventAggregator.Post(this, new PCScreenStageFinished(PCState.Captcha));
           gameObject.SetActive(false);
        }

        /// <summary>
        /// Listens to flash update events.
        /// </summary>
        /// <param name="sender"> Sender of events.</param>
        /// <param name="eventData">Flash update data.</param>
        private void OnFlashUpdated(object sender, FileCommanderFlashUpdate eventData)
        {
            // An insert replays the current stage to recompute the buttons; a removal only
            // disables button 0, and the other buttons keep their state.
            if (eventData.IsFlashIn)
            {
                SetPCState();
                return;
            }
            _toolbarButtons[0].SetInteractable(false);
        }
        #endregion
    }
    
}
