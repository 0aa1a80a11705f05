/*
 * Event with no data that marks the start of the game; SOLLETIXGameEngine handles it by setting up
 * the taxi prefab.
 */
using AC;
using SOLLETIX.Helpers;

namespace SOLLETIX.Engine.Events
{
    public class StartGameEvent : EVROZOEvent
    {
        public StartGameEvent()
        {
        }
    }
}
