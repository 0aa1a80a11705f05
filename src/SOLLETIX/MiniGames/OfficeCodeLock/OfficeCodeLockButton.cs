/*
 * Wraps a UI Button so that a click plays the clip of the AudioSource on the same object through
 * AC.Sound, then passes the button's label text to the callback set by its owner.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.OfficeCodeLock
{
    public class OfficeCodeLockButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text _buttonText;

        private Action<string> _buttonAction;
        private Button _button;
        
        private AudioSource _buttonClickSound;
        private AC.Sound _sound;
        
        private void OnEnable()
        {
            _button = GetComponent<Button>();
            _buttonClickSound = GetComponent<AudioSource>();
            _sound = GetComponent<AC.Sound>();
            _button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        public void SetClickAction(Action<string> clickAction)
        {
            _buttonAction = clickAction;
        }
        
        /// <summary>
        /// This uses the Button found in OnEnable, so the object must have been enabled at least
        /// once before it is called.
        /// </summary>
        public void SetInteractable(bool isInteractable)
        {
            _button.interactable = isInteractable;
        }

        private void OnClicked()
        {
            _sound.Play(_buttonClickSound.clip, false, 0);
            // The label text is the value passed on, so a digit button's digit is whatever its
            // text shows.
            _buttonAction?.Invoke(_buttonText.text);
        }
    }
}
