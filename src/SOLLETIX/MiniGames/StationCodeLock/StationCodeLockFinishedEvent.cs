/*
 * Given a number, the constructor writes it to the AC local variable Lock Number; a call with no
 * argument binds to the empty constructor instead.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    public class StationCodeLockFinishedEvent : EVROZOEvent
    {
        public StationCodeLockFinishedEvent(int lockNumber = 0)
        {
            AC.LocalVariables.GetVariable("Lock Number").IntegerValue = lockNumber;
        }

        public StationCodeLockFinishedEvent()
        {
            
        }
    }
}
