/*
 * Page data: its type, its buttons and the trigger text that PagesPoolManager uses to match pooled
 * pages.
 */
using System.Collections.Generic;

namespace SOLLETIX.MiniGames.Taxi
{
    [System.Serializable]
    public class PageModel
    {
        public string TriggerButton;
        public PageType PageType;
        public List<ButtonModel> Buttons;
    }
}
