/*
 * A keypad button: each click plays its AudioSource clip through AC.Sound, then passes the
 * button's label text to the action the controller set, so a digit key's label is the digit
 * entered. With no action set, a click only plays the sound.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    public class CodeLockButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text _buttonText = null;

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

        /// <summary>
        /// Passing null detaches the controller, as CodeLockController does on disable.
        /// </summary>
        public void SetClickAction(Action<string> clickAction)
        {
            _buttonAction = clickAction;
        }

        public void SetInteractable(bool isInteractable)
        {
            _button.interactable = isInteractable;
        }

        private void OnClicked()
        {
            _sound.Play(_buttonClickSound.clip,false, 0);
            _buttonAction?.Invoke(_buttonText.text);
        }
    }
}
