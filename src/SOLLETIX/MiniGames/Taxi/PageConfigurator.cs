/*
 * Finds the GridModel for a page type in the GridConfig, then either applies its layout to a grid
 * or returns one of its sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.Taxi
{
    public class PageConfigurator : MonoBehaviour
    {
        [SerializeField]
        private GridConfig _gridConfig;

        public void SetGrid(GridLayoutGroup gridLayoutGroup, PageType pageType)
        {
            var gridModel = _gridConfig.GridModels.Find(x => x.PageType == pageType);
            // With no matching model, the grid keeps its current settings.
            if (gridModel != null)
            {
                gridLayoutGroup.cellSize = gridModel.CellSize;
                gridLayoutGroup.spacing = gridModel.Spacing;
                gridLayoutGroup.padding.top = gridModel.TopPadding;
            }
        }

        public Sprite GetOnSpriteSettings(PageType pageType)
        {
            // Unlike SetGrid, this requires a matching model; without one, the member access
            // throws NullReferenceException.
            return _gridConfig.GridModels.Find(x => x.PageType == pageType).OnSprite;
        }

        public Sprite GetOffSpriteSettings(PageType pageType)
        {
            return _gridConfig.GridModels.Find(x => x.PageType == pageType).OffSprite;
        }
    }
}
