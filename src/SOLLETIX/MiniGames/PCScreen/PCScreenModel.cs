using System;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{


    /// <summary>
    /// Callback list for minigame
    /// </summary>
    public enum ScreenType
    {
        Login,
        Commander,
        Captcha,
        PassCode,
        ChoiceScreen
    }

    /// <summary>
    /// Data types for PC menu screens
    /// </summary>
    [Serializable]
    public class PCScreenModel
    {
        /// <summary>
        /// Not read by the manager; the position in the list decides when a screen is shown.
        /// </summary>
        public ScreenType ScreenType;
        /// <summary>
        /// Created with every screen change, next to ScreenObject.
        /// </summary>
        public GameObject BackgroundScreen;
        public GameObject ScreenObject;
    }
}
