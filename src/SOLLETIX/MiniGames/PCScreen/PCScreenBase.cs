using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{

    /// <summary>
    /// Camp PC point type
    /// </summary>
    public enum PCType
    {
        Office,
        Home
    }
    /// <summary>
    /// Callback list for minigame
    /// </summary>
    public enum PCState
    {
        /// <summary>
        /// The order matters: the saved variable keeps the highest value reached, so later stages
        /// must have larger values.
        /// </summary>
        Start,
        Login,
        Copy,
        Unzip,
        Upload,
        Captcha,
        PassCode,
        Choice,
        Finish
    }
    /// <summary>
    /// Base for PC screens.
    /// </summary>
    public class PCScreenBase : MonoBehaviour
    {
        #region PUBLIC_FIELDS
        /// <summary>
        /// Set by the ScreenManager before Init is called.
        /// </summary>
        public PCType PCPlaceType { get; set; }
        public PCState CurrentPCState { get; set; }

        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Initializes components and objects in screen.
        /// </summary>
        public virtual void Init()
        {
        }

        #endregion
    }
}
