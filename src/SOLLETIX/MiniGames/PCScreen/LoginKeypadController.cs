/*
 * Drives the numeric login keypad shown on the PC screens. Each LoginKeypadButton passes its label
 * text to a handler here; digits build the displayed code in _cellCodeText through
 * SetCellCodeText, Del removes the last character, and OK checks the entry. PCPlaceType and
 * CurrentPCState choose between the login codes and the finish codes. A correct entry posts
 * PCScreenStageFinished. A wrong one shows an error for two seconds and then rebuilds the screen
 * through ResetLockScreen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.StationCodeLock;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.PCScreen
{
	/// <summary>
	/// Controller for login keypad.
	/// </summary>
	public class LoginKeypadController : PCScreenBase
	{
		#region CONSTS
		/// <summary>
		/// Delay in seconds between a wrong entry and the keypad reset.
		/// </summary>
		private const float SECONDS_TO_RESET = 2f;

		#endregion
		#region SERIALIZABLE_FIELDS
		[SerializeField] private TMP_Text _requestCodeText;

        [SerializeField] private TMP_Text _cellCodeText;

        [SerializeField] private LoginKeypadConfig _keypadConfig;

        [SerializeField] private List<LoginKeypadButton> _numberButtons;

        [SerializeField] private LoginKeypadButton _delButton;

        [SerializeField] private LoginKeypadButton _okButton;

        [SerializeField] private AudioClip _correctCodeSound;

        [SerializeField] private AudioClip _wrongCodeSound;

        [SerializeField] private Image _inputField;

		#endregion
		#region PRIVATE_FIELDS

		/// <summary>
		/// Shown in _requestCodeText; chosen together with _correctCode and _codeLength in
		/// SetCodeRail.
		/// </summary>
		private string _requestCode;

        private string _correctCode;

        /// <summary>
        /// The entered code compared in CheckCode; it is written only while the keypad is in
        /// CodeInput.
        /// </summary>
        private string _cellCode;

        /// <summary>
        /// Once the display holds this many characters, the digits lock and OK unlocks.
        /// </summary>
        private int _codeLength;

        private CodeLockState _currentState;

        private AudioSource _codeCheckSound;

        private AC.Sound _sound;

        /// <summary>
        /// Scratch buffer rebuilt from the display text on every SetCellCodeText call, so between
        /// calls it mirrors _cellCodeText.text, which OnDelButtonClicked relies on.
        /// </summary>
        private readonly StringBuilder _codeBuilder = new StringBuilder();

        /// <summary>
        /// Created once and reused by every WaitForReset run.
        /// </summary>
        private readonly WaitForSeconds _waitForReset = new WaitForSeconds(SECONDS_TO_RESET);
        #endregion

        #region EVENT_FUNCTIONS
        /// <summary>
        /// Gets components and binds to events.
        /// </summary>
        private void OnEnable()
        {
            _codeCheckSound = GetComponent<AudioSource>();
            _sound = GetComponent<AC.Sound>();
            // Each button invokes its action with its own label text; the handlers read that text
            // only for digits.
            _delButton.SetClickAction(OnDelButtonClicked);
            _okButton.SetClickAction(OnOkButtonClicked);
            for (int a = 0; a < _numberButtons.Count; a++)
            {
                _numberButtons[a].SetClickAction(OnKeyBoardButtonClicked);
            }
        }
        
        /// <summary>
        /// Unbinds from events.
        /// </summary>
        private void OnDisable()
        {
            // Clearing the actions means clicks on a disabled keypad reach no handler.
            _delButton.SetClickAction(null);
            _okButton.SetClickAction(null);
            for (int a = 0; a < _numberButtons.Count; a++)
            {
                _numberButtons[a].SetClickAction(null);
            }
        }
        #endregion
        #region PUBLIC_FUNCTIONS
        /// <summary>
        /// Initializes the code rail.
        /// </summary>
        public override void Init()
        {
            // The base Init does nothing, so ResetLockScreen sets up the whole keypad; PCPlaceType
            // and CurrentPCState must already be set, because SetCodeRail reads them.
            base.Init();
            ResetLockScreen();
        }
        #endregion
        #region PRIVATE_FUNCTIONS
        /// <summary>
        /// Fetches code to code rail.
        /// </summary>
        private void SetCodeRail()
        {
	        // The office always uses the login code. At home the Captcha state switches to the
	        // finish code and PassCodeLength. Any other place type leaves the previous values.
	        switch (PCPlaceType)
	        {
		        case PCType.Office:
			        _correctCode = _keypadConfig.OfficeCorrectCode;
			        _requestCode = _keypadConfig.OfficeRequestCode;
			        _codeLength = _keypadConfig.LoginCodeLength;
			        break;
		        case PCType.Home:
			        _correctCode = CurrentPCState == PCState.Captcha ? _keypadConfig.FinishCorrectCode : _keypadConfig.HomeCorrectCode;
			        _requestCode = CurrentPCState == PCState.Captcha ? _keypadConfig.FinishRequestCode : _keypadConfig.HomeRequestCode;
			        _codeLength = CurrentPCState == PCState.Captcha ? _keypadConfig.PassCodeLength : _keypadConfig.LoginCodeLength;
			        break;
		        default:
			        break;
	        }
        }

        /// <summary>
        /// Resets lock screen button interactivity and text.
        /// </summary>
        private void ResetLockScreen()
        {
	        _inputField.sprite = _keypadConfig.InputCodeImage;
	        _okButton.SetInteractable(false);
	        _delButton.SetInteractable(false);
	        SetNumberButtonsInteractable(true);
	        _codeBuilder.Clear();
	        _currentState = CodeLockState.CodeStart;
	        // The prompt comes from FinishStateTexts in the Captcha state and from LockStateTexts
	        // otherwise, indexed by the state's integer value.
	        string cellState = CurrentPCState == PCState.Captcha ? _keypadConfig.FinishStateTexts[(int)_currentState] : _keypadConfig.LockStateTexts[(int) _currentState];
	        SetCellCodeText(cellState,true, _keypadConfig.TextFontSize);
	        _cellCode = string.Empty;
	        // SetCodeRail runs before the request text is assigned, because it sets _requestCode.
	        SetCodeRail();
	        _requestCodeText.text = _requestCode;
        }
        
        

        /// <summary>
        /// Keyboard button clicked event.
        /// </summary>
        /// <param name="buttonText">Button clicked index.</param>
        private void OnKeyBoardButtonClicked(string buttonText)
        {
            // The first digit replaces the prompt and switches to the number font (state change);
            // later digits are appended. For example, with a code length of 4, pressing 1, 2, 3, 4
            // shows "1234", unlocks OK and locks the digits.
            switch (_currentState)
            {
                case CodeLockState.CodeStart:
                    _currentState = CodeLockState.CodeInput;
                    SetCellCodeText(buttonText,true,_keypadConfig.NumbersFontSize);
                    break;
                case CodeLockState.CodeInput:
                    SetCellCodeText(buttonText,false,_keypadConfig.NumbersFontSize);
                    _cellCode = _cellCodeText.text;
                    break;
                default:
                    break;
            }
            _delButton.SetInteractable(true);
            if (_cellCodeText.text.Length == _codeLength)
            {
                _okButton.SetInteractable(true);
                SetNumberButtonsInteractable(false);
            }
        }

        /// <summary>
        /// Del button clicked event
        /// </summary>
        /// <param name="buttonText"></param>
        private void OnDelButtonClicked(string buttonText)
        {
            // Trims the last character from the buffer, which holds the same text as the display.
            // Del is enabled only after a digit, and is disabled again once the text is empty, so
            // the buffer is never empty here.
            _cellCodeText.text = _codeBuilder.Remove(_codeBuilder.Length - 1,1).ToString();
            _okButton.SetInteractable(false);
            SetNumberButtonsInteractable(true);
            if (_cellCodeText.text.Length == 0)
            {
                _delButton.SetInteractable(false);
                // Deleting the last digit in CodeInput returns to CodeStart and restores the
                // prompt; for example, "12" goes to "1" and then back to the prompt.
                switch (_currentState)
                {
                    case CodeLockState.NumberStart:
                    case CodeLockState.NumberInput:
                    case CodeLockState.CodeStart:
                        break;
                    case CodeLockState.CodeInput:
                        _currentState = CodeLockState.CodeStart;
                        string cellState = CurrentPCState == PCState.Captcha ? _keypadConfig.FinishStateTexts[(int)_currentState] : _keypadConfig.LockStateTexts[(int)_currentState];
                        SetCellCodeText(cellState,true,_keypadConfig.TextFontSize);
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets interactability of all keys on numerator.
        /// </summary>
        /// <param name="isInteractable">Interactablity option.</param>
        private void SetNumberButtonsInteractable(bool isInteractable)
        {
	        for (int a = 0; a < _numberButtons.Count; a++)
	        {
		        _numberButtons[a].SetInteractable(isInteractable);
	        }
        }
        
        /// <summary>
        /// Ok button clicked event.
        /// </summary>
        /// <param name="buttonText">Red text.</param>
        private void OnOkButtonClicked(string buttonText)
        {
            // Both buttons are disabled before checking; digits stay locked from the full entry,
            // so nothing can be typed until a reset.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks if password or pass code correct.
        /// </summary>
        private void CheckCode()
        {
	        // On success the keypad is left locked, and ScreenManager decides the next screen.
	        if (_cellCode.Equals(_correctCode))
	        {
		        _inputField.sprite = _keypadConfig.CorrectCodeImage;
		        SetCellCodeText(_keypadConfig.CorrectCodeMessage,true,_keypadConfig.TextFontSize);
		        _sound.Play(_correctCodeSound);
		        // The stage is taken from which code was loaded: the finish code reports PassCode,
		        // and any other code reports Login.
		        PCState stage = _correctCode == _keypadConfig.FinishCorrectCode ? PCState.PassCode : PCState.Login;
		        EventAggregator.Post(this, new PCScreenStageFinished(stage));
	        }
	        else
	        {
		        _sound.Play(_wrongCodeSound);
		        // ResetLockScreen also reloads the codes through SetCodeRail.
		        StartCoroutine(WaitForReset());
	        }
        }

        /// <summary>
        /// Waits for code to reset
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitForReset()
        {
	        _inputField.sprite = _keypadConfig.WrongCodeImage;
	        SetCellCodeText(_keypadConfig.WrongCodeMessage,true, _keypadConfig.TextFontSize);
	        // After the two-second wait the whole screen is rebuilt, including button states and
	        // the prompt.
	        yield return _waitForReset;
	        ResetLockScreen();
        }

        /// <summary>
        /// Appends new number to number fields.
        /// </summary>
        /// <param name="buttonText"></param>
        private void SetCellCodeText(string buttonText, bool isStateChange, float fontSize)
        {
	        // Clearing and refilling from the display text keeps the buffer equal to what is
	        // shown.
	        _codeBuilder.Clear();
	        // With a state change the display is emptied first, so buttonText replaces it instead
	        // of being appended.
	        if (isStateChange)
	        {
		        _cellCodeText.text = string.Empty;
	        }

	        _cellCodeText.fontSize = fontSize;
	        _cellCodeText.text = _codeBuilder.Append(_cellCodeText.text).Append(buttonText).ToString();
        }
        #endregion
    }
}
