/*
 * Settings for the code lock: the digit counts for the number and the code, the accepted pairs,
 * the result messages and colours, the state prompts indexed by CodeLockState value, and the font
 * sizes for prompts and digits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    [CreateAssetMenu(fileName = "LockCellConfig", menuName = "CodeLockPairs/LockCellConfig", order = 1)]
    public class LockCellConfig : ScriptableObject
    {
        public int CellNumberLength;
        public int CellCodeLength;

        public List<LockCellModel> CorrectCellCodePairs;
        public string CorrectCodeMessage;
        public string WrongCodeMessage;

        public Color32 CorrectCodeColor;
        public Color32 WrongCodeColor;

        public List<string> LockStateTexts;
        public float TextFontSize;
        public float NumbersFontSize;

    }
}
