/*
 * Inspector data for one piece: the prefab to spawn, its sprite, its zero-based correct place and
 * a set type.
 */
using System;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    [Serializable]
    public class PuzzlePieceModel
    {
        public PuzzleSetType PuzzleSetType;
        public int CorrectPlaceNumber;
        public PuzzlePiece PuzzlePiece;
        public Sprite PieceSprite;
    }
}
