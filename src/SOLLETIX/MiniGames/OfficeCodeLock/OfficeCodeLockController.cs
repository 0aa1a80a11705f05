/*
 * Runs a keypad lock. When an OpenGameEvent names this minigame, the screen resets to a prompt.
 * Digit buttons build a code in a text field, delete removes the last digit, and OK compares the
 * code with the configured correct code. A state value decides whether a digit replaces the prompt
 * or is appended, and a StringBuilder mirrors the displayed text between edits. A correct code
 * posts OfficeCodeLockFinishedEvent, while a wrong one shows a message for two seconds and then
 * resets the screen.
 */
using UnityEngine;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using SOLLETIX.MiniGames.StationCodeLock;
using System.Collections;
using TMPro;

namespace SOLLETIX.MiniGames.OfficeCodeLock
{
    public class OfficeCodeLockController : MonoBehaviour
    {
        //The game room this should start in
        private const string MINIGAME_NAME = "OfficeCodeLock";
        /// <summary>
        /// This is the delay before a wrong code resets; the WaitForSeconds built from it is cached
        /// and reused by every reset coroutine.
        /// </summary>
        private const float SECONDS_TO_RESET = 2f;

        [SerializeField] private Image _inputField;
        [SerializeField] private TMP_Text _cellCodeText;
        [SerializeField] private OfficeLockCellConfig _lockCellConfig;

        // The buttons to request input
        [SerializeField] private List<OfficeCodeLockButton> _numberButtons;
        [SerializeField] private OfficeCodeLockButton _delButton;
        [SerializeField] private OfficeCodeLockButton _okButton;
        [SerializeField] private AudioClip _correctCodeSound;
        [SerializeField] private AudioClip _wrongCodeSound;

        /// <summary>
        /// SetCellCodeText rebuilds this to hold the same text as _cellCodeText, so the delete
        /// button can trim its last character.
        /// </summary>
        private StringBuilder _codeBuilder = new StringBuilder();
        /// <summary>
        /// This is the code that CheckCode compares, not the displayed text; it is set only by
        /// digits entered in CodeInput state and is cleared on reset.
        /// </summary>
        private string _cellCode;
        private WaitForSeconds _waitForReset = new WaitForSeconds(SECONDS_TO_RESET);
        private CodeLockState _currentState;

        private AudioSource _codeCheckSound;
        private AC.Sound _sound;

        private void OnEnable() 
        {
            _codeCheckSound = GetComponent<AudioSource>();
            _sound = GetComponent<AC.Sound>();

            // Clicks reach this class through callbacks handed to each button; OnDisable clears
            // them so the buttons stop calling a disabled controller.
            EventAggregator.Subscribe<OpenGameEvent>(StartGame);
            _delButton.SetClickAction(OnDelButtonClicked);
            _okButton.SetClickAction(OnOkButtonClicked);

            for (int i = 0; i < _numberButtons.Count; i++) 
            {
                _numberButtons[i].SetClickAction(OnNumberButtonClicked);
            }
        }

        private void OnDisable() 
        {
            EventAggregator.Unsubscribe<OpenGameEvent>(StartGame);
            _delButton.SetClickAction(null);
            _okButton.SetClickAction(null);

            for (int i = 0; i < _numberButtons.Count; i++) 
            {
                _numberButtons[i].SetClickAction(null);
            }
        }

        private void StartGame(object sender, OpenGameEvent eventData) 
        {
            // Other minigames can raise the same event, so only a matching name resets this
            // screen.
            if (eventData.MinigameName.Equals(MINIGAME_NAME)) {
                ResetLockScreen();
            }
        }

        private void OnNumberButtonClicked(string buttonText) 
        {
            switch (_currentState) 
            {
                // The first digit replaces the prompt text, because isStateChange is true, and
                // moves the lock to CodeInput.
                case CodeLockState.CodeStart:
                    _currentState = CodeLockState.CodeInput;
                    SetCellCodeText(buttonText, true, _lockCellConfig.NumbersFontSize);
                    break;
                // Later digits are appended, e.g. display "12" plus "3" gives "123", which is also
                // stored as the code.
                case CodeLockState.CodeInput:
                    SetCellCodeText(buttonText, false, _lockCellConfig.NumbersFontSize);
                    _cellCode = _cellCodeText.text;
                    break;
                case CodeLockState.NumberStart:
                    break;
                case CodeLockState.NumberInput:
                    break;
            }

            _delButton.SetInteractable(true);

            // Once the display reaches the configured length, digit entry is locked and only OK or
            // delete stay usable.
            if (_cellCodeText.text.Length == _lockCellConfig.CellCodeLength) 
            {
                _okButton.SetInteractable(true);
                SetNumberButtonsInteractable(false);
            }
        }

        private void OnDelButtonClicked(string buttonText) 
        {
            // This relies on the builder matching the display; delete is disabled whenever the
            // display empties, which keeps Remove off an empty builder.
            _cellCodeText.text = _codeBuilder.Remove(_codeBuilder.Length - 1, 1).ToString();
            _okButton.SetInteractable(false);
            SetNumberButtonsInteractable(true);

            if (_cellCodeText.text.Length == 0) 
            {
                _delButton.SetInteractable(false);

                switch (_currentState) 
                {
                    case CodeLockState.NumberStart:
                    case CodeLockState.NumberInput:
                    case CodeLockState.CodeStart:
                        break;
                    // Deleting the last digit in CodeInput returns the lock to CodeStart and shows
                    // that state's prompt again.
                    case CodeLockState.CodeInput:
                        _currentState = CodeLockState.CodeStart;
                        SetCellCodeText(_lockCellConfig.LockStateTexts[(int)_currentState], true, _lockCellConfig.TextFontSize);
                        break;
                }
            }
        }

        private void SetNumberButtonsInteractable(bool isInteractable) 
        {
            for (int i = 0; i < _numberButtons.Count; i++) 
            {
                _numberButtons[i].SetInteractable(isInteractable);
            }
        }

        private void OnOkButtonClicked(string buttonText) 
        {
            // The number buttons were already disabled when the code reached full length, so input
            // stays locked until a reset.
            _delButton.SetInteractable(false);
            _okButton.SetInteractable(false);

            switch (_currentState) 
            {
                case CodeLockState.NumberStart:
                case CodeLockState.NumberInput:
                case CodeLockState.CodeStart:
                    break;
                case CodeLockState.CodeInput:
                    CheckCode();
                    break;
            }
        }

        private void CheckCode() 
        {
            // On a match no reset follows, which leaves every button disabled.
            if (_cellCode.Equals(_lockCellConfig.CorrectCode)) 
            {
                _inputField.sprite = _lockCellConfig.CorrectCodeSprite;
                SetCellCodeText(_lockCellConfig.CorrectCodeMessage, true, _lockCellConfig.TextFontSize);
                EventAggregator.Post(this, new OfficeCodeLockFinishedEvent());
                _sound.Play(_correctCodeSound, false, 0);
                Debug.Log("Code : " + _cellCode + " is correct");
            }
            else 
            {
                _sound.Play(_wrongCodeSound, false, 0);
                StartCoroutine(WaitForReset());
                Debug.Log("Code : " + _cellCode + " is NOT correct");
            }
        }

        //Wait number seconds and then reset text back to the message for input and set sprite back.
        private IEnumerator WaitForReset() 
        {
            _cellCodeText.color = _lockCellConfig.WrongCodeColor;
            _inputField.sprite = _lockCellConfig.WrongCodeSprite;
            SetCellCodeText(_lockCellConfig.WrongCodeMessage, true, _lockCellConfig.TextFontSize);
            yield return _waitForReset;
            ResetLockScreen();
        }

        private void SetCellCodeText(string buttonText, bool isStateChange, float fontSize) 
        {
            // Clearing the builder and then appending the current text keeps it equal to the
            // display; with isStateChange the display is emptied first, so buttonText replaces it
            // instead of extending it.
            _codeBuilder.Clear();

            if (isStateChange) 
            {
                _cellCodeText.text = string.Empty;
            }

            _cellCodeText.fontSize = fontSize;
            _cellCodeText.text = _codeBuilder.Append(_cellCodeText.text).Append(buttonText).ToString();
        }

        private void ResetLockScreen() 
        {
            // Restores colour, sprite and button states after a wrong code or a new OpenGameEvent;
            // afterwards the builder holds the prompt text and delete is disabled.
            _cellCodeText.color = _lockCellConfig.DefaultCodeColor;
            _inputField.sprite = _lockCellConfig.DefaultInputSprite;
            _okButton.SetInteractable(false);
            _delButton.SetInteractable(false);
            SetNumberButtonsInteractable(true);
            _codeBuilder.Clear();
            _currentState = CodeLockState.CodeStart;
            // LockStateTexts needs an entry at the integer value of CodeStart.
            SetCellCodeText(_lockCellConfig.LockStateTexts[(int)_currentState], true, _lockCellConfig.TextFontSize);
            _cellCode = string.Empty;
        }
   }
}
