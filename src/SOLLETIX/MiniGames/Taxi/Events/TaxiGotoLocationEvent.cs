/*
 * Carries the chosen taxi address and whether it is one of the config's plot addresses;
 * ScreenController posts it after setting the matching global variables.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.Taxi.Events
{
    public class TaxiGotoLocationEvent : EVROZOEvent
    {
        public string LocationAddress;
        public bool IsPlotAddress;

        public TaxiGotoLocationEvent()
        {
            
        }
        
        public TaxiGotoLocationEvent(string locationAddress, bool isPlotAddress)
        {
            LocationAddress = locationAddress;
            IsPlotAddress = isPlotAddress;
        }
    }
}
