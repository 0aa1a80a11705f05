/*
 * Serializable button data holding only the label text that a PageButton shows and posts.
 */
using System;
using UnityEngine;

namespace SOLLETIX.MiniGames.Taxi
{
    [Serializable]
    public class ButtonModel
    {
        public string Text;
    }
}
