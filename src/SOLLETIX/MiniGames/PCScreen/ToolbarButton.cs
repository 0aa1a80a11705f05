using SOLLETIX.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Toolbar button of file commander.
    /// </summary>
    public class ToolbarButton : MonoBehaviour
    {
        #region SERIALIZABLE_FIELDS

        [SerializeField] private ToolButtonActionType _actionType;

        #endregion
        
        #region PRIVATE_FIELDS
        
        /// <summary>
        /// Cached lazily because SetInteractable can be called before OnEnable runs.
        /// </summary>
        private Button _button;
        
        #endregion
        
        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Configures interactability.
        /// </summary>
        /// <param name="isInteractable">Interactable or not.</param>
        public void SetInteractable(bool isInteractable)
        {
            if (_button==null)
            {
                _button = GetComponent<Button>();
            }
            _button.interactable = isInteractable;
        }
        #endregion

        #region EVENT_FUNCTIONS
        
        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClicked);
        }
        
        /// <summary>
        /// Unbinds to events.
        /// </summary>
        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }
        #endregion
        
        #region PRIVATE_FUNCTIONS
        /// <summary>
        /// Called when button is clicked passing its type.
        /// </summary>
        private void OnClicked()
        {
            EventAggregator.Post(this, new ToolBarButtonClickedEvent(_actionType));
        }

        #endregion
    }
}
