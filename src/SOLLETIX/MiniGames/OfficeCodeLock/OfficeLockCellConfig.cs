using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.OfficeCodeLock
{
    /// <summary>
    /// CorrectCode must have exactly CellCodeLength characters, because OK is only enabled at that
    /// length. LockStateTexts needs an entry for each CodeLockState index used.
    /// </summary>
    [CreateAssetMenu(fileName = "OfficeLockCellConfig", menuName = "OfficeCodeLock/OfficeCodeConfig", order = 1)]
    public class OfficeLockCellConfig : ScriptableObject
    { 
        public int CellCodeLength;
        // Code required to unlock
        public string CorrectCode;
        public string CorrectCodeMessage;
        public string WrongCodeMessage;
        //Image to show the input is correct or not
        public Sprite CorrectCodeSprite;
        public Sprite WrongCodeSprite;
        public Sprite DefaultInputSprite;
        public Color WrongCodeColor;
        public Color DefaultCodeColor;
        //Text to show for each lock state
        public List<string> LockStateTexts;
        public float TextFontSize;
        public float NumbersFontSize;
    }
}
