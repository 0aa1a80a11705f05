/*
 * Posted when a taxi page button is pressed; ScreenController switches on ActionType and uses the
 * model's Text as a page key or as part of an address.
 */
using SOLLETIX.Helpers;

namespace SOLLETIX.MiniGames.Taxi.Events
{
    public class PageButtonClickedEvent : EVROZOEvent
    {
        public ButtonActionType ActionType;
        public ButtonModel ButtonModel;

        public PageButtonClickedEvent()
        {
            
        }
        
        public PageButtonClickedEvent(ButtonActionType actionType, ButtonModel buttonModel)
        {
            ActionType = actionType;
            ButtonModel = buttonModel;
        }
    }
}
