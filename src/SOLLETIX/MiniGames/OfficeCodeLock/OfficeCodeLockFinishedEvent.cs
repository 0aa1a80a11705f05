/*
 * An event with no data, derived from EVROZOEvent and posted when the code lock is solved.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.OfficeCodeLock
{
    public class OfficeCodeLockFinishedEvent : EVROZOEvent 
    {

    }
}
