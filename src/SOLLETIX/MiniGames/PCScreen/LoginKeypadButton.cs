using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Button for login keypad.
    /// </summary>
    public class LoginKeypadButton : MonoBehaviour
    {
        #region SERIALIZABLE_FIELDS
        [SerializeField] private TMP_Text _buttonText;
        #endregion
        #region PRIVATE_FIELDS
        private Action<string> _buttonAction;
        private Button _button;
        private AudioSource _buttonClickSound;

        private AC.Sound _sound;
        #endregion
        #region EVENT_FUNCTIONS
        /// <summary>
        /// Binds to events.
        /// </summary>
        private void OnEnable()
        {
            _button = GetComponent<Button>();
            // The AudioSource only provides the clip; AC.Sound plays it.
            _buttonClickSound = GetComponent<AudioSource>();
            _button.onClick.AddListener(OnClicked);

            _sound = GetComponent<AC.Sound>();
        }
        
        /// <summary>
        /// Unbinds from events.
        /// </summary>
        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }
        #endregion

        #region PUBLIC_FUNCTIONS
        /// <summary>
        /// Sets action on button.
        /// </summary>
        /// <param name="clickAction">The action as a parameter string of button text.</param>
        public void SetClickAction(Action<string> clickAction)
        {
            _buttonAction = clickAction;
        }
        /// <summary>
        /// Configures button interactivity.
        /// </summary>
        /// <param name="isInteractable">Is interactable or not.</param>
        public void SetInteractable(bool isInteractable)
        {
            _button.interactable = isInteractable;
        }
        #endregion
        #region PRIVATE_FUNCTIONS
        /// <summary>
        /// Called when button is interacted.
        /// </summary>
        private void OnClicked()
        {
            _sound.Play(_buttonClickSound.clip);
            // Passes the visible label, so digit buttons send their digit; Del and Ok ignore the
            // text.
            _buttonAction?.Invoke(_buttonText.text);
        }
        #endregion
    }
}
