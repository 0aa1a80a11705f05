/*
 * Runs a taxi menu as a stack of pooled pages, each fetched by the text of the button that opens
 * it, with the root page under the empty string. A NextPage button hides the top page and pushes
 * the next one. A FillAddress button first joins the top page's name and the button text into an
 * address, then pushes the page keyed FillAddress. A GotoLocation button publishes that address,
 * and Back pops the top page into the pool and shows the one below. An OpenGameEvent named Taxi
 * rebuilds the stack from the root and must come first, since the other clicks read the top page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AC;
using SOLLETIX.Engine;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using SOLLETIX.MiniGames.Taxi.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SOLLETIX.MiniGames.Taxi
{
    public class ScreenController : MonoBehaviour
    {
        // Constants
        private const string MINIGAME_NAME = "Taxi";
        
        // Serialized properties
        [SerializeField] private Button _backButton = null;
        [SerializeField] private PagesConfig _pagesConfig = null;
        [SerializeField] private PagesPoolManager _pagesPool = null;
        [SerializeField] private PoolManager _buttonsPool = null;
        [SerializeField] private PageConfigurator _pageConfigurator = null;
        [SerializeField] private TMP_Text _selectedAddress = null;
        [SerializeField] private AudioClip _clickSound = null;

        // Private variables
        private Stack<Page> _pages = new Stack<Page>();
        private StringBuilder _addressBuilder = new StringBuilder();
        /// <summary>
        /// The address built by FillAddress, shown on the FillAddress page and sent by
        /// GoToLocation.
        /// </summary>
        private string _locationAddress;
        private AC.Sound _acSound;
        
        private void OnEnable()
        {
            _acSound = GetComponent<AC.Sound>();
            EventAggregator.Subscribe<PageButtonClickedEvent>(OnPageButtonClicked);
            _backButton.onClick.AddListener(OnBackButtonClicked);
            EventAggregator.Subscribe<OpenGameEvent>(StartGame);
        }

        private void OnDisable()
        {
            EventAggregator.Unsubscribe<PageButtonClickedEvent>(OnPageButtonClicked);
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
            EventAggregator.Unsubscribe<OpenGameEvent>(StartGame);
        }

        private void StartGame(object sender, OpenGameEvent eventData)
        {
            if (eventData.MinigameName.Equals(MINIGAME_NAME))
            {
                ResetPagesStack();    
            }
        }
        
        private Page GetPage(string triggerButtonText)
        {
            GameObject pageObject = _pagesPool.GetObject(triggerButtonText);
            pageObject.SetActive(true);
            Page page = pageObject.GetComponent<Page>();
            // Pooled pages may come back already set up, so the config lookup by trigger text runs
            // only for a page that is not yet initialized.
            if (!page.IsInitialized)
            {
                PageModel pageModel = _pagesConfig.PageModels.Find(x => x.TriggerButton.Equals(triggerButtonText));
                page.Initialize(pageModel, _buttonsPool, _pageConfigurator, _pagesConfig.ExcludePages);
            }

            return page;
        }

        private void OnPageButtonClicked(object sender, PageButtonClickedEvent eventData)
        {
            _acSound.Play(_clickSound,false, 0);
            switch (eventData.ActionType)
            {
                case ButtonActionType.NextPage:
                    NextPage(eventData.ButtonModel.Text);
                    break;
                case ButtonActionType.FillAddress:
                    FillAddress(eventData.ButtonModel.Text);
                    // The page key is the action name FillAddress, not the button text;
                    // FillAddress has to run first because it reads the current top page, which
                    // NextPage then covers.
                    NextPage(eventData.ActionType.ToString());
                    break;
                case ButtonActionType.GotoLocation:
                    GoToLocation();
                    break;
            }
        }

        private void NextPage(string triggerButtonText)
        {
            _pages.Peek().gameObject.SetActive(false);
            _pages.Push(GetPage(triggerButtonText));
            _backButton.interactable = true;
            SetSelectedAddress();
        }

        private void FillAddress(string buttonText)
        {
            _addressBuilder.Clear();
            // Example: a top page named A and a button labelled 12 give "A 12".
            _locationAddress = _addressBuilder.Append(_pages.Peek().GetTriggerButtonName())
                .Append(" ")
                .Append(buttonText).ToString();
        }

        private void GoToLocation()
        {
            // An exact string match against the config's plot addresses.
            bool isPlotAddress = _pagesConfig.PlotAddresses.Contains(_locationAddress);
            // The globals are set before the event is posted, so listeners read the new values.
            GlobalVariables.GetVariable(SOLLETIXGameEngine.TAXI_IS_PLOT_ADDRESS_VARIABLE_ID,false).BooleanValue = isPlotAddress;
            GlobalVariables.GetVariable(SOLLETIXGameEngine.TAXI_LOCATION_ADDRESS_VARIABLE_ID,false).TextValue = _locationAddress;
            EventAggregator.Post(this, new TaxiGotoLocationEvent(_locationAddress, isPlotAddress));
            Debug.Log($"Go to location : {_locationAddress}, is plot : {isPlotAddress}");
        }

        private void OnBackButtonClicked()
        {
            _acSound.Play(_clickSound,false, 0);
            Page curPage = _pages.Pop();
            _pagesPool.PutObject(curPage.gameObject);
            _pages.Peek().gameObject.SetActive(true);
            // An empty trigger name marks the root, which is fetched with the empty key, so back
            // is disabled there; this keeps Pop from emptying the stack.
            if (_pages.Peek().GetTriggerButtonName() == string.Empty)
            {
                _backButton.interactable = false;
            }
            SetSelectedAddress();
        }

        private void ResetPagesStack()
        {
            // Every open page goes back to the pool before the root is fetched again.
            while (_pages.Count > 0)
            {
                Page page = _pages.Pop();
                _pagesPool.PutObject(page.gameObject);
            }

            _pages.Push(GetPage(string.Empty));
            _backButton.interactable = false;
            SetSelectedAddress();
        }

        private void SetSelectedAddress()
        {
            _selectedAddress.text = _pages.Peek().GetTriggerButtonName();
            // On the page reached through FillAddress the name is the action name, so the full
            // address is shown instead.
            if (_selectedAddress.text == ButtonActionType.FillAddress.ToString())
            {
                _selectedAddress.text = _locationAddress;
            }
        }
        
    }
}
