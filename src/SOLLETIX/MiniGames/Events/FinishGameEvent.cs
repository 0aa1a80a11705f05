/*
 * Event whose MinigameName reads and writes the text of the minigame-name global variable, so
 * every instance of this event and of OpenGameEvent shares one value.
 */
using AC;
using SOLLETIX.Engine;
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.Events
{
    public class FinishGameEvent : EVROZOEvent
    {
        public string MinigameName
        {
            get => GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID).TextValue;
            set => GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID).TextValue = value;
        }
    }
}
