/*
 * An event type with no data; posting it is the whole message.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    public class StationCodeLockResetGameEvent : EVROZOEvent
    {
        
    }
}
