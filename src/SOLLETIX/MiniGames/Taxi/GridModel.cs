/*
 * Settings for one page type: cell size, spacing and top padding for the grid, and on and off
 * sprites for its buttons.
 */
using System;
using UnityEngine;

namespace SOLLETIX.MiniGames.Taxi
{
    [Serializable]
    public class GridModel
    {
        public PageType PageType;
        public Vector2 CellSize;
        public Vector2 Spacing;

        public int TopPadding;

        public Sprite OnSprite;
        public Sprite OffSprite;
    }
}
