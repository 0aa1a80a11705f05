/*
 * Builds a Taxi screen and drives it by clicking page buttons by their label. The constructor sets
 * up two global variables, a page config and a grid config, and pooled page and button prefabs. It
 * wires them into the ScreenController's private fields by name, then opens "Taxi". Each test
 * checks the selected-address text, the Back button, the top page, the globals and the goto event.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Taxi;
using SOLLETIX.MiniGames.Taxi.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaxiTests : SceneTest
{
    private readonly Button _back;
    private readonly TMP_Text _selected;
    private readonly GVar _address;
    private readonly GVar _isPlot;

    public TaxiTests()
    {
        // Ids 4 and 5 are the globals the tests read after "Go" is pressed.
        _address = Global(4, "Taxi Address", VariableType.String);
        _isPlot = Global(5, "Taxi Is Plot", VariableType.Boolean);
        var pages = ScriptableObject.CreateInstance<PagesConfig>();
        // The root page has an empty trigger, which the tests check through GetTriggerButtonName.
        // Choosing a house leads to the "FillAddress" page, as the first test asserts.
        pages.PageModels = new List<PageModel>
        {
            Page("", PageType.Letter, "A", "B"),
            Page("A", PageType.Street, "Apple St", "Ash Rd", "Closed Ln"),
            Page("B", PageType.Street, "B1", "B2", "B3", "B4", "B5", "B6", "B7"),
            Page("Apple St", PageType.House, "1", "2", "3", "4", "5", "6"),
            Page("FillAddress", PageType.FullAddress, "Go")
        };
        // "Apple St 2" is the only plot address, so the first test expects the flag true and the
        // second test ("Apple St 5") expects it false.
        pages.PlotAddresses = new List<string> { "Apple St 2" };
        // "Closed Ln" is excluded, so the street page for "A" lists only two labels.
        pages.ExcludePages = new List<string> { "Closed Ln" };
        var grid = ScriptableObject.CreateInstance<GridConfig>();
        // Every page type gets the same 100x60 cells with 20x10 spacing, and the last test checks
        // that cell size.
        grid.GridModels = new[] { PageType.Letter, PageType.Street, PageType.House, PageType.FullAddress }
            .Select(type => new GridModel { PageType = type, CellSize = new Vector2(100, 60), Spacing = new Vector2(20, 10), TopPadding = 5, OnSprite = new Sprite(), OffSprite = new Sprite() })
            .ToList();

        GameObject taxi = Make("Taxi", null, typeof(ScreenController), typeof(Sound));
        _back = Make<Button>("Back", taxi.transform);
        _selected = Text(taxi.transform);
        var configurator = Make<PageConfigurator>("Pages", taxi.transform, typeof(RectTransform));
        // The page is 640 wide, inset by 10 on each side (620). Five cells take 5*100+4*20=580,
        // while six would need 700. The last test's expected layout matches five cells per row.
        configurator.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 400);
        Set(configurator, "_gridConfig", grid);

        GameObject pagePrefab = EngineLoop.MakeAsset(Make("Page", null, typeof(RectTransform), typeof(Page), typeof(GridLayoutGroup)));
        var pageRect = pagePrefab.GetComponent<RectTransform>();
        pageRect.offsetMin = new Vector2(10, 0);
        pageRect.offsetMax = new Vector2(-10, 0);
        var buttonPrefab = Make<PageButton>("PageButton", null, typeof(Button), typeof(Image));
        EngineLoop.MakeAsset(buttonPrefab.gameObject);
        // The label is a child object, which is why Labels and Click use GetComponentInChildren.
        Set(buttonPrefab, "_buttonText", Text(buttonPrefab.transform));
        var pagesPool = Make<PagesPoolManager>("PagesPool", configurator.transform);
        Set(pagesPool, "_gameObjectPrefab", pagePrefab);
        var buttonsPool = Make<PoolManager>("ButtonsPool", taxi.transform);
        Set(buttonsPool, "_gameObjectPrefab", buttonPrefab.gameObject);

        var controller = taxi.GetComponent<ScreenController>();
        Set(controller, "_backButton", _back);
        Set(controller, "_pagesConfig", pages);
        Set(controller, "_pagesPool", pagesPool);
        Set(controller, "_buttonsPool", buttonsPool);
        Set(controller, "_pageConfigurator", configurator);
        Set(controller, "_selectedAddress", _selected);
        taxi.SetActive(true);
        Open("Taxi");
    }

    private static PageModel Page(string trigger, PageType type, params string[] buttons) => new PageModel
    {
        TriggerButton = trigger,
        PageType = type,
        Buttons = buttons.Select(text => new ButtonModel { Text = text }).ToList()
    };

    /// <summary>
    /// Single requires exactly one active Page. FindObjectsOfType skips inactive objects by
    /// default, so pages handed back to the pool are not counted.
    /// </summary>
    private static Page TopPage => Object.FindObjectsOfType<Page>().Single();

    private static List<string> Labels() => Object.FindObjectsOfType<PageButton>().Select(b => b.GetComponentInChildren<TMP_Text>().text).ToList();

    /// <summary>
    /// Single throws if the label is missing or appears more than once.
    /// </summary>
    private static void Click(string label) => Press(Object.FindObjectsOfType<PageButton>()
        .Single(b => b.GetComponentInChildren<TMP_Text>().text == label).GetComponent<Button>());

    [Fact]
    public void LetterStreetAndHouseSendTheTaxiToThePlotAddress()
    {
        // The handler is subscribed only around the "Go" click, so it captures just that event and
        // does not outlive the test.
        TaxiGotoLocationEvent sent = null;
        void OnGoto(object sender, TaxiGotoLocationEvent e) => sent = e;
        Assert.Equal(new[] { "A", "B" }, Labels());
        // At the root page there is nothing to go back to.
        Assert.False(_back.interactable);

        Click("A");
        Assert.Equal("A", _selected.text);
        Click("Apple St");
        Assert.Equal("Apple St", _selected.text);
        Click("2");
        Assert.Equal("FillAddress", TopPage.GetTriggerButtonName());
        Assert.Equal("Apple St 2", _selected.text);
        EventAggregator.Subscribe<TaxiGotoLocationEvent>(OnGoto);
        Click("Go");
        EventAggregator.Unsubscribe<TaxiGotoLocationEvent>(OnGoto);

        Assert.Equal("Apple St 2", _address.TextValue);
        Assert.True(_isPlot.BooleanValue);
        Assert.Equal("Apple St 2", sent.LocationAddress);
        Assert.True(sent.IsPlotAddress);
    }

    [Fact]
    public void AnAddressOutsideThePlotListSetsTheFlagFalse()
    {
        Click("A");
        Click("Apple St");
        Click("5");
        Click("Go");
        Assert.Equal("Apple St 5", _address.TextValue);
        Assert.False(_isPlot.BooleanValue);
    }

    [Fact]
    public void BackReturnsTheTopPageToThePoolAndReopeningReusesIt()
    {
        Click("A");
        Page streetPage = TopPage;
        Assert.Equal(new[] { "Apple St", "Ash Rd" }, Labels());
        Assert.True(_back.interactable);

        // Back deactivates the street page instead of destroying it.
        Press(_back);
        Assert.False(streetPage.gameObject.activeSelf);
        Assert.Equal("", TopPage.GetTriggerButtonName());
        Assert.Equal("", _selected.text);
        Assert.False(_back.interactable);

        Click("A");
        // Reopening hands out the same instance, and its two children show that the earlier
        // buttons were not kept alongside the new ones.
        Assert.Same(streetPage, TopPage);
        Assert.Equal(2, streetPage.transform.childCount);
    }

    [Fact]
    public void OpeningAgainPutsEveryPageBackAndStartsAtTheRoot()
    {
        Click("A");
        Click("Apple St");
        // A second Open resets the screen even when it was left on a deeper page.
        Open("Taxi");
        Assert.Equal("", TopPage.GetTriggerButtonName());
        Assert.Equal(new[] { "A", "B" }, Labels());
        Assert.False(_back.interactable);
    }

    [Fact]
    public void TheLastRowIsCentredWithFillersOnlyWhenTheGapIsEven()
    {
        Click("A");
        Click("Apple St");
        Transform houses = TopPage.transform;
        // Fillers have no text, so they read as "". With six houses, one house is left for the
        // last row, a gap of four, giving two blanks before "6".
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "", "", "6" }, Enumerable.Range(0, houses.childCount)
            .Select(i => houses.GetChild(i).GetComponentInChildren<TMP_Text>()?.text ?? ""));
        Assert.Equal(new Vector2(100, 60), houses.GetComponent<GridLayoutGroup>().cellSize);

        // Two presses take the screen back to the root. "B" has seven streets, leaving two in the
        // last row: the gap of three is odd, so no fillers are added.
        Press(_back);
        Press(_back);
        Click("B");
        Assert.Equal(7, TopPage.transform.childCount);
    }
}
