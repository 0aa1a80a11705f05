using AC;
using SOLLETIX.Helpers;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Handles flash drive view.
    /// </summary>
    public class FlashDrive : MonoBehaviour
    {
        #region SERIALIZABLE_FIELDS

        [SerializeField] private GameObject _flashContent;

        [SerializeField] private GameObject _secretZIP;
        
        #endregion

        #region PRIVATE FIELDS

        /// <summary>
        /// Global variable that tracks whether the secret file is on the flash drive; it persists
        /// across both PCs.
        /// </summary>
        private GVar _fileExists;

        /// <summary>
        /// Global variable whose integer value is a FlashState telling where the flash is inserted.
        /// </summary>
        private GVar _flashInserted;

        private FileCommanderConfig _config;

        private PCType _pcType;
        
        #endregion
        
        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Is secret file exists on flash drive.
        /// </summary>
        /// <returns>Result of checking.</returns>
        public bool IsFileExists()
        {
            // True only if the file flag is set and the flash content is shown, so the flash must
            // be in this PC.
            return _fileExists.BooleanValue && _flashContent.activeSelf;
        }
        
        /// <summary>
        /// Is flash in pc or not inserted. 
        /// </summary>
        /// <returns>Result of flash status.</returns>
        public FlashState IsFlashInserted()
        {
            // Casts the stored integer directly, so the variable must hold a valid FlashState
            // value.
            return (FlashState)_flashInserted.IntegerValue;
        }

        /// <summary>
        /// Sets true for secret file existence.
        /// </summary>
        public void SetFileExists()
        {
            _fileExists.BooleanValue = true;
            ShowContent();
        }

        /// <summary>
        /// Initialize Flash Drive depending on pc.
        /// </summary>
        /// <param name="config"> Config for connecting global variables.</param>
        /// <param name="pcType">PC type refences.</param>
        public void Initialize(FileCommanderConfig config, PCType pcType)
        {
            _config = config;
            _pcType = pcType;
            // Must run before ShowContent or any query, or the GVar fields are still null.
            _flashInserted = GlobalVariables.GetVariable(_config.FlashDriveVariableName);
            _fileExists = GlobalVariables.GetVariable(_config.FlashFileVariableName);
            ShowContent();
        }
        #endregion

        #region EVENT_FUNCTIONS

        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            EventAggregator.Subscribe<FlashInsertedEvent>(OnFlashInserted);
            EventAggregator.Subscribe<FlashRemovedEvent>(OnFlashRemoved);
        }
        
        /// <summary>
        /// Unbinds to events.
        /// </summary>
        private void OnDisable()
        {
            EventAggregator.Unsubscribe<FlashInsertedEvent>(OnFlashInserted);
            EventAggregator.Unsubscribe<FlashRemovedEvent>(OnFlashRemoved);
        }
        #endregion

        #region PRIVATE_FUNCTIONS
        
        /// <summary>
        /// Shows content from flash drive.
        /// </summary>
        private void ShowContent()
        {
            _flashContent.SetActive(IsFlashInRightPlace());
            // The zip icon follows only the file flag; it is hidden anyway while the flash content
            // is inactive.
            _secretZIP.SetActive(_fileExists.BooleanValue);
        }
        
        
        /// <summary>
        /// Checks is flash in right place according to PC type.
        /// </summary>
        /// <returns></returns>
        private bool IsFlashInRightPlace()
        {
            switch (_pcType)
            {
                case PCType.Office:
                    return _flashInserted.IntegerValue == (int)FlashState.OfficeInserted;
                case PCType.Home:
                    return _flashInserted.IntegerValue == (int)FlashState.HomeInserted;
                default:
                    // Any other PC type never shows the flash content.
                    return false;
            }
        }
        
        /// <summary>
        /// Listens to flash inserted event.
        /// </summary>
        /// <param name="sender">Sender of events.</param>
        /// <param name="eventData">Event parameters.</param>
        private void OnFlashInserted(object sender, FlashInsertedEvent eventData)
        {
            ShowContent();
            // Sent after the content is refreshed so the commander sees the updated IsFileExists.
            EventAggregator.Post(this, new FileCommanderFlashUpdate(true));
        }
        
        /// <summary>
        /// Listens to flash removed event.
        /// </summary>
        /// <param name="sender">Sender of events.</param>
        /// <param name="eventData">Event parameters.</param>
        private void OnFlashRemoved(object sender, FlashRemovedEvent eventData)
        {
            _flashContent.SetActive(false);
            EventAggregator.Post(this, new FileCommanderFlashUpdate(false));
        }
        #endregion 
    }
}
