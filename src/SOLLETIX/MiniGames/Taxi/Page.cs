/*
 * Builds one grid page of address buttons from a PageModel. Initialize stores the model, chooses
 * the button action from the page type, styles the grid through PageConfigurator, and takes a
 * pooled button for each label that is not excluded. It then adds empty filler cells so that a
 * partly filled last row sits centered. The grid must be styled before buttons are placed, because
 * the row count is worked out from its cell size and spacing.
 */
using System.Collections.Generic;
using SOLLETIX.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace SOLLETIX.MiniGames.Taxi
{
    public class Page : MonoBehaviour
    {
        private PageModel _pageModel;
        private List<PageButton> _buttons;
        private ButtonActionType _actionType;

        private PoolManager _buttonsPool;
        private GridLayoutGroup _gridLayout;
        private PageConfigurator _pageConfigurator;

        private bool _isInitialized = false;

        public bool IsInitialized { get => _isInitialized; }

        public string GetTriggerButtonName()
        {
            // Throws before Initialize, because the model is assigned only there.
            return _pageModel.TriggerButton;
        }

        public void Initialize(PageModel pageModel, PoolManager buttonsPool, PageConfigurator pageConfigurator, List<string> excludeList)
        {
            _pageModel = pageModel;
            _buttons = new List<PageButton>();
            _buttonsPool = buttonsPool;
            _gridLayout = GetComponent<GridLayoutGroup>();
            _pageConfigurator = pageConfigurator;

            // Must run before the buttons are initialized, because each button copies the action
            // type.
            SetActionType();
            _pageConfigurator.SetGrid(_gridLayout, _pageModel.PageType);
            InitializeButtons(excludeList);
            _isInitialized = true;
        }

        private void SetActionType()
        {
            switch (_pageModel.PageType)
            {
                case PageType.Letter:
                    _actionType = ButtonActionType.NextPage;
                    break;
                case PageType.Street:
                    _actionType = ButtonActionType.NextPage;
                    break;
                case PageType.House:
                    _actionType = ButtonActionType.FillAddress;
                    break;
                case PageType.FullAddress:
                    _actionType = ButtonActionType.GotoLocation;
                    break;
                default:
                    break;
            }
        }

        private void InitializeButtons(List<string> excludeList)
        {
            for (int i = 0; i < _pageModel.Buttons.Count; i++)
            {
                // Labels in the exclude list get no button; the check is an exact, case-sensitive
                // string match.
                if (excludeList.Contains(_pageModel.Buttons[i].Text) == false)
                {
                    var obj = _buttonsPool.GetObject();
                    obj.transform.SetParent(_gridLayout.transform);
                    // Pooled buttons come back inactive. Enabling the object runs
                    // PageButton.OnEnable, which caches the Button and Image that SetSprites
                    // needs.
                    obj.SetActive(true);

                    var button = obj.GetComponent<PageButton>();
                    button.Initialize(_actionType, _pageModel.Buttons[i]);
                    button.SetSprites(_pageConfigurator.GetOnSpriteSettings(_pageModel.PageType), _pageConfigurator.GetOffSpriteSettings(_pageModel.PageType));
                    _buttons.Add(button);
                }
            }

            AlignButtonsCenter();
        }

        private void AlignButtonsCenter()
        {
            // Counts every child of the grid, including any child that was there before this call,
            // not only the new buttons.
            var allItemsCount = _gridLayout.transform.childCount;
            var rowItemsCount = GetItemsInRowCount(allItemsCount);

            // Zero means no children or not even one cell fits; skipping that case also avoids a
            // division by zero.
            if (rowItemsCount > 0)
            {
                if (allItemsCount % rowItemsCount != 0)
                {
                    var itemsInRowsCount = rowItemsCount * (allItemsCount / rowItemsCount);
                    var itemsInLastRowCount = allItemsCount - itemsInRowsCount;
                    var itemsToAdd = rowItemsCount - itemsInLastRowCount;
                    // An odd gap gets no fillers, because it cannot be split evenly. Example: 11
                    // items at 4 per row give 8 in full rows and 3 left over, a gap of 1, so
                    // nothing is added.
                    if (itemsToAdd % 2 == 0)
                    {
                        // Half the gap is added in front. With a gap of 2, one filler shifts the
                        // remaining item to the middle column; with a gap of 4, two do.
                        for (int i = 0; i < itemsToAdd / 2; i++)
                        {
                            var extraItem = new GameObject("ItemToFill", typeof(RectTransform));
                            extraItem.transform.SetParent(_gridLayout.transform, false);
                            extraItem.transform.SetSiblingIndex(itemsInRowsCount + i);
                            extraItem.transform.localScale = Vector3.one;
                        }
                    }
                }
            }
        }

        private int GetItemsInRowCount(int allItemsCount)
        {
            // The usable width is the configurator's rect width minus the page's left and right
            // offsets.
            float containerWidth = _pageConfigurator.gameObject.GetComponent<RectTransform>().rect.width;
            var padding = gameObject.GetComponent<RectTransform>();
            containerWidth -= Mathf.Abs(padding.offsetMin.x);
            containerWidth -= Mathf.Abs(padding.offsetMax.x);

            int maxInRowItems = 0;
            float itemsWidthCount = 0;
            for (int i = 0; i < allItemsCount; i++)
            {
                itemsWidthCount += _gridLayout.cellSize.x;
                // The strict comparison means a cell that ends exactly at the edge is not counted.
                // Example: width 1000, cell 300 and spacing 50 give running totals of 300 and 650,
                // which fit; the third total of 1000 stops the loop, so 2 items fit per row.
                if (itemsWidthCount < containerWidth)
                {
                    maxInRowItems++;
                    itemsWidthCount += _gridLayout.spacing.x;
                }
                else
                {
                    break;
                }
            }

            return maxInRowItems;
        }
    }
}
