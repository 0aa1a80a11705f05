/*
 * Asset that lists grid layouts per page type; PageConfigurator uses the first entry that matches
 * a page type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.Taxi
{
    [CreateAssetMenu(fileName = "GridConfig", menuName = "ScreenPages/GridConfig", order = 2)]
    public class GridConfig : ScriptableObject
    {
        public List<GridModel> GridModels;
    }
}
