/*
 * Event whose MinigameName is kept in the minigame-name global variable, not in the instance, so
 * setting it before posting changes the value for every reader.
 */
using AC;
using SOLLETIX.Engine;
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.Events
{
    public class OpenGameEvent : EVROZOEvent
    {
        public string MinigameName
        {
            get => GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID).TextValue;
            set => GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID).TextValue = value;
        }
    }
}
