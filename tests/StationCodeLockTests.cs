/*
 * Tests the station code lock keypad. The constructor registers the local "Lock Number" and a
 * config with two-digit cells, three-digit codes and two valid pairs. It then builds the
 * controller with its display and keys, activates it and opens "StationCodeLock". Tests type
 * through the Keys dictionary and assert on the display text and colour, on which keys are
 * interactable, on the finished event and on the stored cell number.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.StationCodeLock;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StationCodeLockTests : SceneTest
{
    private readonly LockCellConfig _config = ScriptableObject.CreateInstance<LockCellConfig>();
    private readonly TMP_Text _display;
    private readonly GameObject _keypad;

    public StationCodeLockTests()
    {
        // A successful unlock writes the cell as a number here, so "41" becomes 41.
        LocalVariables.localVars.Add(new GVar(1, "Lock Number", VariableType.Integer));
        _config.CellNumberLength = 2;
        _config.CellCodeLength = 3;
        // Each cell has only its own code. The wrong-pair test enters cell "05" with the code of
        // "41".
        _config.CorrectCellCodePairs = new List<LockCellModel>
        {
            new LockCellModel { CellNumber = "41", CellCode = "907" },
            new LockCellModel { CellNumber = "05", CellCode = "123" }
        };
        _config.CorrectCodeMessage = "Unlocked";
        _config.WrongCodeMessage = "Denied";
        _config.CorrectCodeColor = new Color32(0, 255, 0, 255);
        _config.WrongCodeColor = new Color32(255, 0, 0, 255);
        // Entries 0 and 2 are the prompts shown while the cell and the code are empty.
        _config.LockStateTexts = new List<string> { "Cell?", "", "Code?", "" };

        _keypad = Make("Lock", null, typeof(CodeLockController), typeof(AudioSource), typeof(Sound));
        _display = Text(_keypad.transform);
        var controller = _keypad.GetComponent<CodeLockController>();
        Set(controller, "_cellCodeText", _display);
        Set(controller, "_lockCellConfig", _config);
        Set(controller, "_numberButtons", Enumerable.Range(0, 10).Select(i => Key<CodeLockButton>(i.ToString(), _keypad.transform)).ToList());
        Set(controller, "_delButton", Key<CodeLockButton>("del", _keypad.transform));
        Set(controller, "_okButton", Key<CodeLockButton>("ok", _keypad.transform));
        _keypad.SetActive(true);
        Open("StationCodeLock");
    }

    [Fact]
    public void RightCellAndCodeOpenTheLockAndStoreTheCellNumber()
    {
        StationCodeLockFinishedEvent finished = null;
        void OnFinished(object sender, StationCodeLockFinishedEvent e) => finished = e;
        EventAggregator.Subscribe<StationCodeLockFinishedEvent>(OnFinished);
        Assert.Equal("Cell?", _display.text);

        Type("41");
        Press(Keys["ok"]);
        Assert.Equal("Code?", _display.text);
        Type("907");
        Press(Keys["ok"]);
        EventAggregator.Unsubscribe<StationCodeLockFinishedEvent>(OnFinished);

        Assert.Equal("Unlocked", _display.text);
        // The config holds a Color32, so it is converted before comparing with the text colour.
        Assert.Equal((Color)_config.CorrectCodeColor, _display.color);
        Assert.NotNull(finished);
        Assert.Equal(41, LocalVariables.GetVariable("Lock Number").IntegerValue);
    }

    [Fact]
    public void WrongPairShowsTheWrongMessageUntilTwoSecondsHavePassed()
    {
        Type("05");
        Press(Keys["ok"]);
        Type("907");
        Press(Keys["ok"]);
        Assert.Equal("Denied", _display.text);
        Assert.Equal((Color)_config.WrongCodeColor, _display.color);
        // During the wrong message OK is disabled. After two seconds the prompt returns, the
        // digits are enabled again and the lock number stays 0.
        Assert.False(Keys["ok"].interactable);

        Wait(1.9f);
        Assert.Equal("Denied", _display.text);
        Wait(0.1f);
        Assert.Equal("Cell?", _display.text);
        Assert.True(Keys["3"].interactable);
        Assert.Equal(0, LocalVariables.GetVariable("Lock Number").IntegerValue);
    }

    [Fact]
    public void DeleteTrimsTheEntryAndTheLastDigitBringsBackThatStagesPrompt()
    {
        Type("4");
        Press(Keys["del"]);
        Assert.Equal("Cell?", _display.text);
        // Deleting the last cell digit brings back the cell prompt and disables delete.
        Assert.False(Keys["del"].interactable);

        Type("41");
        Press(Keys["ok"]);
        Type("90");
        Press(Keys["del"]);
        // In the code stage, deleting trims one digit at a time until the code prompt returns.
        Assert.Equal("9", _display.text);
        Press(Keys["del"]);
        Assert.Equal("Code?", _display.text);
    }

    [Fact]
    public void OkTurnsOnExactlyAtTheConfiguredLengthAndLocksTheDigits()
    {
        Type("4");
        Assert.False(Keys["ok"].interactable);
        Type("1");
        // OK turns on exactly at two digits, and at that point the digits turn off. One delete
        // reverses both.
        Assert.True(Keys["ok"].interactable);
        Assert.False(Keys["7"].interactable);

        Press(Keys["del"]);
        Assert.False(Keys["ok"].interactable);
        Assert.True(Keys["7"].interactable);
    }

    [Fact]
    public void AnotherMinigamesOpenEventLeavesTheKeypadAsItWas()
    {
        Type("41");
        // An open event for another minigame keeps the entry and the OK state.
        Open("Taxi");
        Assert.Equal("41", _display.text);
        Assert.True(Keys["ok"].interactable);
    }
}
