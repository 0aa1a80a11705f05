/*
 * One captcha set: its pieces, matched to puzzle places by list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    [Serializable]
    public class CaptchaSetModel
    {
        public List<PuzzlePieceModel> PuzzlePieces;
    }
}
