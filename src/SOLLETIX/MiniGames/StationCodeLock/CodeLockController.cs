/*
 * Drives a station code lock keypad as a four-state machine: a cell number is typed and confirmed
 * with OK, then a code is typed and confirmed, and the pair is checked against the config. The
 * on-screen text doubles as the input buffer. SetCellCodeText keeps _codeBuilder equal to that
 * text, which lets delete drop the last character, and state prompts appear in the same text. A
 * correct pair posts StationCodeLockFinishedEvent with the parsed cell number; a wrong one shows a
 * message for two seconds and then resets. An OpenGameEvent named StationCodeLock also resets the
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    public class CodeLockController : MonoBehaviour
    {
        // Constants
        private const string MINIGAME_NAME = "StationCodeLock";
        private const float SECONDS_TO_RESET = 2.0f;
        
        // Serialized properties
        [SerializeField] private TMP_Text _cellCodeText = null;
        [SerializeField] private LockCellConfig _lockCellConfig = null;
        [SerializeField] private List<CodeLockButton> _numberButtons = null;
        [SerializeField] private CodeLockButton _delButton = null;
        [SerializeField] private CodeLockButton _okButton = null;
        [SerializeField] private AudioClip _correctCodeSound;
        [SerializeField] private AudioClip _wrongCodeSound;
        
        // Private variables
        private LockCellModel _cellCodePair = new LockCellModel();
        private StringBuilder _codeBuilder = new StringBuilder();
        /// <summary>
        /// Also indexes LockStateTexts, so the config list must follow the order of the states.
        /// </summary>
        private CodeLockState _currentState;
        private AudioSource _codeCheckSound;
        private WaitForSeconds _waitForReset = new WaitForSeconds(SECONDS_TO_RESET); // Reduce garbage
        private AC.Sound _sound;

        /// <summary>
        /// Buttons call back through SetClickAction rather than through Unity listeners; OnDisable
        /// sets the actions to null, so clicks made while disabled reach nothing.
        /// </summary>
        private void OnEnable()
        {
            _codeCheckSound = GetComponent<AudioSource>();
            _sound = GetComponent<AC.Sound>();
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
            if (eventData.MinigameName.Equals(MINIGAME_NAME))
            {
                ResetLockScreen();    
            }
        }

        private void OnNumberButtonClicked(string buttonText)
        {
            // Stays 0 in the two start states, so the first digit never enables OK.
            int numberLength = 0;
            switch (_currentState)
            {
                case CodeLockState.NumberStart:
                    _currentState = CodeLockState.NumberInput;
                    SetCellCodeText(buttonText, true, _lockCellConfig.NumbersFontSize);
                    break;
                case CodeLockState.NumberInput:
                    numberLength = _lockCellConfig.CellNumberLength;
                    SetCellCodeText(buttonText, false, _lockCellConfig.NumbersFontSize);
                    // The whole shown text is stored, so after the last digit the field matches
                    // the screen.
                    _cellCodePair.CellNumber = _cellCodeText.text;
                    break;
                case CodeLockState.CodeStart:
                    _currentState = CodeLockState.CodeInput;
                    SetCellCodeText(buttonText, true, _lockCellConfig.NumbersFontSize);
                    break;
                case CodeLockState.CodeInput:
                    numberLength = _lockCellConfig.CellCodeLength;
                    SetCellCodeText(buttonText, false, _lockCellConfig.NumbersFontSize);
                    _cellCodePair.CellCode = _cellCodeText.text;
                    break;
            }
            _delButton.SetInteractable(true);
            // Example: with CellNumberLength 3, typing 4, 0, 7 makes the text 407; a length of 3
            // enables OK and locks the digits so no more can be typed.
            if (_cellCodeText.text.Length == numberLength)
            {
                _okButton.SetInteractable(true);
                SetNumberButtonsInteractable(false);
            }
        }

        private void OnDelButtonClicked(string buttonText)
        {
            // This works because _codeBuilder mirrors the shown text; the delete button is
            // disabled whenever the text is empty, so Remove never sees a length of 0.
            _cellCodeText.text = _codeBuilder.Remove(_codeBuilder.Length - 1, 1).ToString();
            // Any deletion drops the text below full length, so OK is locked and the digits
            // reopen.
            _okButton.SetInteractable(false);
            SetNumberButtonsInteractable(true);

            // Deleting the last digit returns to the matching start state and puts its prompt
            // back.
            if (_cellCodeText.text.Length == 0)
            {
                _delButton.SetInteractable(false);
                switch (_currentState)
                {
                    case CodeLockState.NumberInput:
                        _currentState = CodeLockState.NumberStart;
                        SetCellCodeText(_lockCellConfig.LockStateTexts[(int)_currentState], true, _lockCellConfig.TextFontSize);
                        break;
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
            _delButton.SetInteractable(false);
            _okButton.SetInteractable(false);
            
            switch (_currentState)
            {
                // Confirming the number moves on to code entry; the stored CellNumber stays for
                // the later check.
                case CodeLockState.NumberInput:
                    _currentState = CodeLockState.CodeStart;
                    SetCellCodeText(_lockCellConfig.LockStateTexts[(int)_currentState], true, _lockCellConfig.TextFontSize);
                    SetNumberButtonsInteractable(true);
                    break;
                case CodeLockState.CodeInput:
                    CheckLockPair();
                    break;
            }
        }

        private void CheckLockPair()
        {
            // A failed parse leaves lockNumber at 0.
            int.TryParse(_cellCodePair.CellNumber, out int lockNumber);
            // Contains uses LockCellModel's value Equals, so the entered pair, whose fields hold
            // the full typed strings, matches a configured pair with the same strings.
            if (_lockCellConfig.CorrectCellCodePairs.Contains(_cellCodePair))
            {
                _cellCodeText.color = _lockCellConfig.CorrectCodeColor;
                SetCellCodeText(_lockCellConfig.CorrectCodeMessage, true, _lockCellConfig.TextFontSize);
                // The event's constructor writes the number into the AC local variable Lock
                // Number.
                EventAggregator.Post(this, new StationCodeLockFinishedEvent(lockNumber));
                _sound.Play(_correctCodeSound,false, 0);
                Debug.Log($"Cell : {_cellCodePair.CellNumber}, Code : {_cellCodePair.CellCode} is correct");
            }
            else
            {
                // All buttons are already locked at this point, so no input arrives during the
                // two-second wait.
                _sound.Play(_wrongCodeSound,false, 0);
                StartCoroutine(WaitForReset());
                Debug.Log($"Cell : {_cellCodePair.CellNumber}, Code : {_cellCodePair.CellCode} is NOT correct");
            }
        }

        private IEnumerator WaitForReset()
        {
            _cellCodeText.color = _lockCellConfig.WrongCodeColor;
            SetCellCodeText(_lockCellConfig.WrongCodeMessage, true, _lockCellConfig.TextFontSize);
            yield return _waitForReset;
            ResetLockScreen();
        }
        
        /// <summary>
        /// Rebuilds the text from the builder: a state change first clears the text, so the result
        /// is just buttonText; otherwise buttonText is appended to the current text. Either way,
        /// _codeBuilder ends up equal to the new text.
        /// </summary>
        private void SetCellCodeText(string buttonText, bool isStateChange, float fontSize)
        {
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
            _cellCodeText.color = Color.black;
            _okButton.SetInteractable(false);
            _delButton.SetInteractable(false);
            SetNumberButtonsInteractable(true);
            _codeBuilder.Clear();
            _currentState = CodeLockState.NumberStart;
            SetCellCodeText(_lockCellConfig.LockStateTexts[(int)_currentState], true, _lockCellConfig.TextFontSize);
            // Clears the pair so that a fresh entry starts from empty strings.
            _cellCodePair.Clear();
        }
    }
}
