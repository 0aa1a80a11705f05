using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Handles PC folder related objects.
    /// </summary>
    public class PCFolder : MonoBehaviour
    {
        #region SERIALIZABLE_FIELDS

        [SerializeField] private GameObject _secretZIP;
        
        [SerializeField] private GameObject _secretFile;

        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Shows zip file.
        /// </summary>
        public void ShowZip()
        {
            _secretZIP.SetActive(true);
        }

        /// <summary>
        /// Shows secret file.
        /// </summary>
        public void ShowFile()
        {
            _secretFile.SetActive(true);
        }
        #endregion

        #region EVENT_FUNCTIONS
        /// <summary>
        /// Hides all content on startup.
        /// </summary>
        private void OnEnable()
        {
            // Both icons hide on every enable; the commander shows them again for the saved stage.
            _secretZIP.SetActive(false);
            _secretFile.SetActive(false);
        }
        #endregion
    }
}
