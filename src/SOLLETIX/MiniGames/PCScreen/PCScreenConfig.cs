/*
 * Chosen by ScreenManager per PC; SaveVariableName names the saved progress variable, and Screens
 * is indexed by SetScreenIndex.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Configuration of PC screen managements
    /// </summary>
    [CreateAssetMenu(fileName = "PCScreenConfig", menuName = "PCScreen/PCScreenConfig", order = 1)]
    public class PCScreenConfig : ScriptableObject
    {
        public string SaveVariableName;
        public PCType PCType;
        public List<PCScreenModel> Screens;
    }
}
