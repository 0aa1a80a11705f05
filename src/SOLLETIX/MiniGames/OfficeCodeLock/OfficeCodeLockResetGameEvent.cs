/*
 * An event with no data, derived from EVROZOEvent, for resetting this game.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.OfficeCodeLock
{
    public class OfficeCodeLockResetGameEvent : EVROZOEvent 
    {

    }
}
