/*
 * A data-free event; its type alone is the signal.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.Taxi.Events
{
    public class TaxiResetGameEvent : EVROZOEvent
    {
        
    }
}
