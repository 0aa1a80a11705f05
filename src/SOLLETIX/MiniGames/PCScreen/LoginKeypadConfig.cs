/*
 * Holds the keypad's codes, prompt texts, font sizes and input-field sprites, all read by
 * LoginKeypadController.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Configuration of login keypad.
    /// </summary>
    [CreateAssetMenu(fileName = "LoginKeypadConfig", menuName = "PCScreen/LoginKeypadConfig", order = 1)]
    public class LoginKeypadConfig : ScriptableObject
    {
        public int LoginCodeLength;
        public string OfficeRequestCode;
        public string OfficeCorrectCode;
        public string HomeRequestCode;
        public string HomeCorrectCode;
        /// <summary>
        /// Length of the finish code, used instead of LoginCodeLength when the home keypad is in
        /// the Captcha state.
        /// </summary>
        public int PassCodeLength;
        public string FinishRequestCode;
        public string FinishCorrectCode;
        public string CorrectCodeMessage;
        public string WrongCodeMessage;
        /// <summary>
        /// Indexed by the integer value of the keypad's CodeLockState, so the list needs an entry
        /// for CodeStart.
        /// </summary>
        public List<string> LockStateTexts;
        public List<string> FinishStateTexts;
        public float TextFontSize;
        public float NumbersFontSize;
        public Sprite InputCodeImage;
        public Sprite CorrectCodeImage;
        public Sprite WrongCodeImage;
    }
}
