/*
 * Asset that holds every page model together with two plain string lists for plot addresses and
 * excluded pages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.Taxi
{
    [CreateAssetMenu(fileName = "PagesConfig", menuName = "ScreenPages/PagesConfig", order = 1)]
    public class PagesConfig : ScriptableObject
    {
        public List<PageModel> PageModels;

        public List<string> PlotAddresses;
        public List<string> ExcludePages;
    }
}
