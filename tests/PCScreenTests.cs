/*
 * Drives the office and home PC minigames through a scene built by hand. The constructor registers
 * the global variables the screens read and write, fills the keypad, file commander and captcha
 * configs, and wires one ScreenManager with office and home configs that share the same five
 * screen objects. Each test presets the stage and flash variables, opens a PC by name, then
 * presses buttons and advances time. It then asserts on texts, interactable buttons, shown objects
 * and the saved stage. Find, Shown, Enter, RunTool and SolveCaptcha look objects up by the names
 * given in the builders, so a rename there must be matched in the lookups.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.PCScreen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PCScreenTests : SceneTest
{
    /// <summary>
    /// The configs are kept as fields so tests can compare screen state against them, as the
    /// wrong-code test does with its images.
    /// </summary>
    private readonly LoginKeypadConfig _keypad = ScriptableObject.CreateInstance<LoginKeypadConfig>();
    private readonly FileCommanderConfig _files = ScriptableObject.CreateInstance<FileCommanderConfig>();
    private readonly CaptchaSetConfig _captcha = ScriptableObject.CreateInstance<CaptchaSetConfig>();
    private readonly GVar _officeStage, _homeStage, _flash, _flashFile, _captchaSet, _endGame;

    public PCScreenTests()
    {
        // The labels matter more than the ids: the configs below refer to these variables by label
        // through SaveVariableName, FlashDriveVariableName, FlashFileVariableName,
        // SavedVariableName and _endGameVariableName.
        _officeStage = Global(10, "OfficePC", VariableType.Integer);
        _homeStage = Global(11, "HomePC", VariableType.Integer);
        _flash = Global(12, "Flash", VariableType.Integer);
        _flashFile = Global(13, "FlashFile", VariableType.Boolean);
        _captchaSet = Global(14, "CaptchaSet", VariableType.Integer);
        _endGame = Global(15, "EndGame", VariableType.Integer);
        _endGame.IntegerValue = -1;

        // The lengths match the codes: four digits for "1234" and "8642", three for "777".
        _keypad.LoginCodeLength = 4;
        _keypad.OfficeRequestCode = "Office login";
        _keypad.OfficeCorrectCode = "1234";
        _keypad.HomeRequestCode = "Home login";
        _keypad.HomeCorrectCode = "8642";
        _keypad.PassCodeLength = 3;
        _keypad.FinishRequestCode = "Pass code";
        _keypad.FinishCorrectCode = "777";
        _keypad.CorrectCodeMessage = "OK";
        _keypad.WrongCodeMessage = "Wrong";
        // Entry 2 of each list is what the Cell text shows while waiting for input: "Type code"
        // after a wrong login resets, and "Type pass code" at the pass-code stage.
        _keypad.LockStateTexts = new List<string> { "", "", "Type code", "" };
        _keypad.FinishStateTexts = new List<string> { "", "", "Type pass code", "" };
        // Three separate sprites let Assert.Same tell the input, correct and wrong images apart.
        _keypad.InputCodeImage = new Sprite();
        _keypad.CorrectCodeImage = new Sprite();
        _keypad.WrongCodeImage = new Sprite();
        _files.FlashDriveVariableName = "Flash";
        _files.FlashFileVariableName = "FlashFile";
        _files.CopyProgressText = "Copying";
        _files.UnzipProgressText = "Unzipping";
        _files.UploadProgressText = "Uploading";
        // One PuzzlePiece object with a Button and an Image serves every piece model. It is made
        // an asset like the screens.
        var piece = Make<PuzzlePiece>("Piece", null, typeof(Button), typeof(Image));
        Set(piece, "_button", piece.GetComponent<Button>());
        EngineLoop.MakeAsset(piece.gameObject);
        _captcha.SavedVariableName = "CaptchaSet";
        // Two sets of four pieces listed in reverse order: piece i belongs at place 3 - i. Each
        // sprite name carries its set and correct place, so for set 1, i = 0 gives "set 1 piece
        // 3". The captcha test reads these names to see which set is on screen.
        _captcha.CaptchaSets = Enumerable.Range(0, 2).Select(set => new CaptchaSetModel
        {
            PuzzlePieces = Enumerable.Range(0, 4).Select(i => new PuzzlePieceModel
            {
                CorrectPlaceNumber = 3 - i,
                PuzzlePiece = piece,
                PieceSprite = new Sprite { name = $"set {set} piece {3 - i}" }
            }).ToList()
        }).ToList();

        // The same keypad object fills slots 0 and 3. The screen order is keypad, commander
        // without captcha, commander with captcha, keypad, choice, and both PC configs use this
        // one list.
        GameObject keypad = Keypad();
        var screens = new[] { keypad, Commander(false), Commander(true), keypad, Choice() };
        GameObject background = EngineLoop.MakeAsset(Make("Background", null));
        // Builds one config per PC, pairing every screen with the shared background.
        PCScreenConfig Config(string save, PCType type)
        {
            var config = ScriptableObject.CreateInstance<PCScreenConfig>();
            config.SaveVariableName = save;
            config.PCType = type;
            config.Screens = screens.Select(s => new PCScreenModel { BackgroundScreen = background, ScreenObject = s }).ToList();
            return config;
        }
        // The manager is activated only after both configs are set on it.
        var manager = Make<ScreenManager>("PC", null);
        Set(manager, "_officeScreenConfig", Config("OfficePC", PCType.Office));
        Set(manager, "_homeScreenConfig", Config("HomePC", PCType.Home));
        manager.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the keypad with texts named Request and Cell, an Image named Input, digit keys "0" to
    /// "9", and Del and OK keys. The tests find all of these by name.
    /// </summary>
    private GameObject Keypad()
    {
        var keypad = Make<LoginKeypadController>("Keypad", null, typeof(AudioSource), typeof(Sound));
        Set(keypad, "_requestCodeText", Make<TMP_Text>("Request", keypad.transform));
        Set(keypad, "_cellCodeText", Make<TMP_Text>("Cell", keypad.transform));
        Set(keypad, "_inputField", Make<Image>("Input", keypad.transform));
        Set(keypad, "_keypadConfig", _keypad);
        Set(keypad, "_numberButtons", Enumerable.Range(0, 10).Select(i => Key<LoginKeypadButton>(i.ToString(), keypad.transform)).ToList());
        Set(keypad, "_delButton", Key<LoginKeypadButton>("Del", keypad.transform));
        Set(keypad, "_okButton", Key<LoginKeypadButton>("OK", keypad.transform));
        return EngineLoop.MakeAsset(keypad.gameObject);
    }

    /// <summary>
    /// Builds a commander with five toolbar buttons named after their actions. It also builds a
    /// flash drive whose zip sits inside its content, a folder holding a zip and a file, and a
    /// progress bar. The captcha is added only for the variant used as screen 2.
    /// </summary>
    private GameObject Commander(bool withCaptcha)
    {
        var commander = Make<FileCommanderController>("Commander", null);
        ToolbarButton Tool(string name, ToolButtonActionType action)
        {
            var tool = Make<ToolbarButton>(name, commander.transform, typeof(Button));
            Set(tool, "_actionType", action);
            return tool;
        }
        Set(commander, "_toolbarButtons", new List<ToolbarButton>
        {
            Tool("Copy", ToolButtonActionType.Copy), Tool("Move", ToolButtonActionType.Move), Tool("Zip", ToolButtonActionType.Zip),
            Tool("Unzip", ToolButtonActionType.Unzip), Tool("Upload", ToolButtonActionType.UploadToCloud)
        });
        var flash = Make<FlashDrive>("Flash", commander.transform);
        GameObject content = Make("FlashContent", flash.transform);
        Set(flash, "_flashContent", content);
        Set(flash, "_secretZIP", Make("FlashZip", content.transform));
        var folder = Make<PCFolder>("Folder", commander.transform);
        Set(folder, "_secretZIP", Make("FolderZip", folder.transform));
        Set(folder, "_secretFile", Make("FolderFile", folder.transform));
        var bar = Make<ProgressBar>("ProgressBar", commander.transform);
        Set(bar, "_processName", Make<TMP_Text>("Process", bar.transform));
        Set(bar, "_percents", Make<TMP_Text>("Percent", bar.transform));
        var slider = Make<Slider>("Slider", bar.transform);
        // With a maximum of 100 the slider value reads as a percentage, which the copy test checks
        // at about 50 halfway through.
        slider.maxValue = 100;
        Set(bar, "_progressSlider", slider);
        Set(commander, "_flashDrive", flash);
        Set(commander, "_pcFolder", folder);
        Set(commander, "_progressBar", bar);
        Set(commander, "_fileCommanderConfig", _files);
        if (withCaptcha)
        {
            // Four places sit in a grid in child order. SolveCaptcha treats a child's index as its
            // place number.
            var captcha = Make<CaptchaController>("Captcha", commander.transform);
            GameObject grid = Make("Grid", captcha.transform, typeof(GridLayoutGroup));
            grid.GetComponent<GridLayoutGroup>().spacing = new Vector2(8, 8);
            Set(captcha, "_puzzlePiecePlaces", Enumerable.Range(0, 4).Select(i => Make("Place", grid.transform)).ToList());
            Set(captcha, "_captchaConfig", _captcha);
        }
        return EngineLoop.MakeAsset(commander.gameObject);
    }

    /// <summary>
    /// Builds the end choice with Yes and No buttons. It names the "EndGame" global registered
    /// above.
    /// </summary>
    private static GameObject Choice()
    {
        var choice = Make<ChoiceScreen>("Choice", null);
        Set(choice, "_yesButton", Make<Button>("Yes", choice.transform));
        Set(choice, "_noButton", Make<Button>("No", choice.transform));
        Set(choice, "_endGameVariableName", "EndGame");
        return EngineLoop.MakeAsset(choice.gameObject);
    }

    /// <summary>
    /// Single throws unless exactly one active component of that type has the name. Names only need
    /// to be unique per type, so a Button and a text can both be "OK".
    /// </summary>
    private static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Single(c => c.name == name);

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so a hidden object counts as not shown.
    /// </summary>
    private static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    /// <summary>
    /// Presses each digit key and then OK. Press fails on any key that is not interactable at that
    /// moment.
    /// </summary>
    private static void Enter(string code)
    {
        foreach (char digit in code) Press(Find<Button>(digit.ToString()));
        Press(Find<Button>("OK"));
    }

    private static void RunTool(string tool)
    {
        Press(Find<Button>(tool));
        // 5.2 seconds is 52 frames of 0.1, just past the point where the copy test sees a tool
        // finish.
        Wait(5.2f);
        Assert.False(Shown("ProgressBar"));
    }

    private static void SolveCaptcha()
    {
        Transform grid = Object.FindObjectOfType<CaptchaController>().GetComponentInChildren<GridLayoutGroup>().transform;
        PuzzlePiece At(int place) => grid.GetChild(place).GetComponentInChildren<PuzzlePiece>();
        void Swap(PuzzlePiece first, PuzzlePiece second)
        {
            Press(first.GetComponent<Button>());
            Press(second.GetComponent<Button>());
        }
        // A grid that is already in order is disturbed first, so at least one pair of presses is
        // made.
        if (Enumerable.Range(0, 4).All(i => At(i).CorrectPlaceIndex() == i)) Swap(At(0), At(1));
        for (int i = 0; i < 4; i++)
        {
            // A selection sort by pressing pairs, which relies on two presses exchanging the
            // pieces. For correct indices [3,2,1,0], i = 0 swaps places 0 and 3 to give [0,2,1,3],
            // and i = 1 swaps places 1 and 2 to give [0,1,2,3].
            if (At(i).CorrectPlaceIndex() != i) Swap(At(i), Enumerable.Range(i, 4 - i).Select(At).Single(p => p.CorrectPlaceIndex() == i));
        }
    }

    [Fact]
    public void OfficePcLogsInAndCopiesTheFileToTheFlashDrive()
    {
        // The flash must be marked as inserted in the office before opening, or Copy would not be
        // pressable.
        _flash.IntegerValue = (int)FlashState.OfficeInserted;
        Open("OfficePCScreen");
        Assert.Equal("Office login", Find<TMP_Text>("Request").text);
        Enter("1234");
        Assert.Equal((int)PCState.Login, _officeStage.IntegerValue);
        // Unzip stays off on the office PC after login.
        Assert.False(Find<Button>("Unzip").interactable);

        Press(Find<Button>("Copy"));
        Assert.False(Find<Button>("Copy").interactable);
        Assert.Equal("Copying", Find<TMP_Text>("Process").text);
        // At 2.5 s the bar is near half. At 4.8 s the file is not yet on the flash, and by 5.2 s
        // it is. The copy therefore lands between 4.8 and 5.2 seconds.
        Wait(2.5f);
        Assert.InRange(Find<Slider>("Slider").value, 45f, 55f);
        Assert.EndsWith("%", Find<TMP_Text>("Percent").text);
        Wait(2.3f);
        Assert.False(_flashFile.BooleanValue);
        Wait(0.4f);

        Assert.True(_flashFile.BooleanValue);
        Assert.True(Shown("FlashZip"));
        Assert.False(Shown("ProgressBar"));
        Assert.Equal((int)PCState.Copy, _officeStage.IntegerValue);
    }

    [Fact]
    public void HomePcRunsFromLoginThroughCaptchaAndPassCodeToTheEnding()
    {
        bool ended = false;
        void OnEnd(object sender, EndGameEvent e) => ended = true;
        // Presets the flash as the office test leaves it: in the home PC with the copied file on
        // it.
        _flash.IntegerValue = (int)FlashState.HomeInserted;
        _flashFile.BooleanValue = true;
        Open("HomePCScreen");
        Assert.Equal("Home login", Find<TMP_Text>("Request").text);
        Enter("8642");
        RunTool("Copy");
        Press(Find<Button>("Unzip"));
        Assert.Equal("Unzipping", Find<TMP_Text>("Process").text);
        Wait(5.2f);
        Assert.True(Shown("FolderFile"));
        Press(Find<Button>("Upload"));
        // Pressing Upload saves the Upload stage at once and brings up the captcha before any
        // upload runs.
        Assert.Equal((int)PCState.Upload, _homeStage.IntegerValue);

        Assert.NotNull(Object.FindObjectOfType<CaptchaController>());
        SolveCaptcha();
        // About two seconds after the captcha is solved it is hidden and the upload bar starts.
        Wait(2.2f);
        Assert.False(Shown("Captcha"));
        Assert.Equal("Uploading", Find<TMP_Text>("Process").text);
        Wait(5.2f);
        // When the upload ends the saved stage is Captcha, and the keypad shows the pass-code
        // prompt.
        Assert.Equal((int)PCState.Captcha, _homeStage.IntegerValue);
        Assert.Equal("Pass code", Find<TMP_Text>("Request").text);
        Assert.Equal("Type pass code", Find<TMP_Text>("Cell").text);

        Enter("777");
        // Subscribed only around the Yes press, so the flag records the event raised by that
        // choice.
        EventAggregator.Subscribe<EndGameEvent>(OnEnd);
        Press(Find<Button>("Yes"));
        EventAggregator.Unsubscribe<EndGameEvent>(OnEnd);
        Assert.Equal((int)EndGameType.SetAIFree, _endGame.IntegerValue);
        Assert.True(ended);
        // After a choice both buttons are disabled.
        Assert.False(Find<Button>("Yes").interactable);
        Assert.False(Find<Button>("No").interactable);
        Assert.Equal((int)PCState.PassCode, _homeStage.IntegerValue);
    }

    [Fact]
    public void OpeningAgainStartsAtTheKeypadWithTheHighestSavedStage()
    {
        // A saved Captcha stage sends the home keypad straight to the pass-code prompt.
        _homeStage.IntegerValue = (int)PCState.Captcha;
        Open("HomePCScreen");
        Assert.Equal("Pass code", Find<TMP_Text>("Request").text);
        Enter("777");
        Press(Find<Button>("No"));
        Assert.Equal((int)EndGameType.RestrictAI, _endGame.IntegerValue);

        // Reopening the office at the Copy stage keeps that stage after login. The copied zip in
        // the folder is shown and Copy stays off.
        _officeStage.IntegerValue = (int)PCState.Copy;
        _flash.IntegerValue = (int)FlashState.OfficeInserted;
        Open("OfficePCScreen");
        Assert.Equal("Office login", Find<TMP_Text>("Request").text);
        Enter("1234");
        Assert.Equal((int)PCState.Copy, _officeStage.IntegerValue);
        Assert.True(Shown("FolderZip"));
        Assert.False(Find<Button>("Copy").interactable);
    }

    [Fact]
    public void WrongCodeShowsTheWrongImageAndResetsAfterTwoSeconds()
    {
        Open("OfficePCScreen");
        Enter("4321");
        Assert.Same(_keypad.WrongCodeImage, Find<Image>("Input").sprite);
        Assert.Equal("Wrong", Find<TMP_Text>("Cell").text);
        // The wrong image and message hold at 1.9 s and are reset by 2.0 s, without any change to
        // the stage.
        Wait(1.9f);
        Assert.Equal("Wrong", Find<TMP_Text>("Cell").text);
        Wait(0.1f);
        Assert.Same(_keypad.InputCodeImage, Find<Image>("Input").sprite);
        Assert.Equal("Type code", Find<TMP_Text>("Cell").text);
        Assert.Equal((int)PCState.Start, _officeStage.IntegerValue);
    }

    [Fact]
    public void FlashRemovalTurnsCopyOffAndPuttingItBackSetsTheButtonsFromTheStage()
    {
        _flash.IntegerValue = (int)FlashState.OfficeInserted;
        Open("OfficePCScreen");
        Enter("1234");
        // Removing the flash turns Copy off. Putting it back turns Copy on again only while the
        // stage has not reached Copy.
        EventAggregator.Post(this, new FlashRemovedEvent());
        Assert.False(Find<Button>("Copy").interactable);
        EventAggregator.Post(this, new FlashInsertedEvent());
        Assert.True(Find<Button>("Copy").interactable);
        RunTool("Copy");
        EventAggregator.Post(this, new FlashInsertedEvent());
        Assert.False(Find<Button>("Copy").interactable);

        // On the home PC after copying, a remove and insert leaves Copy off and Unzip on.
        _flash.IntegerValue = (int)FlashState.HomeInserted;
        Open("HomePCScreen");
        Enter("8642");
        RunTool("Copy");
        EventAggregator.Post(this, new FlashRemovedEvent());
        EventAggregator.Post(this, new FlashInsertedEvent());
        Assert.False(Find<Button>("Copy").interactable);
        Assert.True(Find<Button>("Unzip").interactable);
    }

    [Fact]
    public void TheCaptchaKeepsItsSetUntilSolvedAndClearsItAfter()
    {
        // The Unzip stage lets Upload be pressed right after login. A saved CaptchaSet of 2 shows
        // the pieces named "set 1".
        _homeStage.IntegerValue = (int)PCState.Unzip;
        _captchaSet.IntegerValue = 2;
        Open("HomePCScreen");
        Enter("8642");
        Press(Find<Button>("Upload"));
        IEnumerable<string> Sprites() => Object.FindObjectsOfType<PuzzlePiece>().Select(p => p.GetComponent<Image>().sprite.name);
        Assert.All(Sprites(), name => Assert.StartsWith("set 1", name));

        // Reopening before the captcha is solved keeps the saved set and its pieces.
        Open("HomePCScreen");
        Enter("8642");
        Assert.Equal(2, _captchaSet.IntegerValue);
        Assert.All(Sprites(), name => Assert.StartsWith("set 1", name));
        GameObject captcha = Object.FindObjectOfType<CaptchaController>().gameObject;
        // Turning the captcha off and on again still leaves exactly four pieces.
        captcha.SetActive(false);
        captcha.SetActive(true);
        Assert.Equal(4, Sprites().Count());
        SolveCaptcha();
        // Once solved, every piece is disabled. About two seconds later the saved set is cleared
        // to 0.
        Assert.All(Object.FindObjectsOfType<PuzzlePiece>(), piece => Assert.False(piece.GetComponent<Button>().interactable));
        Wait(2.2f);
        Assert.Equal(0, _captchaSet.IntegerValue);
    }

    [Fact]
    public void AnotherMinigamesOpenEventChangesNothing()
    {
        // An open event for another minigame leaves the typed digit and the login prompt in place.
        Open("OfficePCScreen");
        Press(Find<Button>("1"));
        Open("Taxi");
        Assert.Equal("1", Find<TMP_Text>("Cell").text);
        Assert.Equal("Office login", Find<TMP_Text>("Request").text);
    }
}
