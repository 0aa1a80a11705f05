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
    private readonly Dictionary<string, Button> _keys = new Dictionary<string, Button>();
    private readonly TMP_Text _display;
    private readonly GameObject _keypad;

    public StationCodeLockTests()
    {
        LocalVariables.localVars.Add(new GVar(1, "Lock Number", VariableType.Integer));
        _config.CellNumberLength = 2;
        _config.CellCodeLength = 3;
        _config.CorrectCellCodePairs = new List<LockCellModel>
        {
            new LockCellModel { CellNumber = "41", CellCode = "907" },
            new LockCellModel { CellNumber = "05", CellCode = "123" }
        };
        _config.CorrectCodeMessage = "Unlocked";
        _config.WrongCodeMessage = "Denied";
        _config.CorrectCodeColor = new Color32(0, 255, 0, 255);
        _config.WrongCodeColor = new Color32(255, 0, 0, 255);
        _config.LockStateTexts = new List<string> { "Cell?", "", "Code?", "" };

        _keypad = Make("Lock", null, typeof(CodeLockController), typeof(AudioSource), typeof(Sound));
        _display = Text(_keypad.transform);
        var controller = _keypad.GetComponent<CodeLockController>();
        Set(controller, "_cellCodeText", _display);
        Set(controller, "_lockCellConfig", _config);
        Set(controller, "_numberButtons", Enumerable.Range(0, 10).Select(i => Key(i.ToString())).ToList());
        Set(controller, "_delButton", Key("del"));
        Set(controller, "_okButton", Key("ok"));
        _keypad.SetActive(true);
        Open("StationCodeLock");
    }

    private CodeLockButton Key(string label)
    {
        var key = Make<CodeLockButton>(label, _keypad.transform, typeof(Button), typeof(AudioSource), typeof(Sound));
        Set(key, "_buttonText", Text(key.transform, label));
        _keys[label] = key.GetComponent<Button>();
        return key;
    }

    private void Type(string keys)
    {
        foreach (char key in keys) Press(_keys[key.ToString()]);
    }

    [Fact]
    public void RightCellAndCodeOpenTheLockAndStoreTheCellNumber()
    {
        StationCodeLockFinishedEvent finished = null;
        void OnFinished(object sender, StationCodeLockFinishedEvent e) => finished = e;
        EventAggregator.Subscribe<StationCodeLockFinishedEvent>(OnFinished);
        Assert.Equal("Cell?", _display.text);

        Type("41");
        Press(_keys["ok"]);
        Assert.Equal("Code?", _display.text);
        Type("907");
        Press(_keys["ok"]);
        EventAggregator.Unsubscribe<StationCodeLockFinishedEvent>(OnFinished);

        Assert.Equal("Unlocked", _display.text);
        Assert.Equal((Color)_config.CorrectCodeColor, _display.color);
        Assert.NotNull(finished);
        Assert.Equal(41, LocalVariables.GetVariable("Lock Number").IntegerValue);
    }

    [Fact]
    public void WrongPairShowsTheWrongMessageUntilTwoSecondsHavePassed()
    {
        Type("05");
        Press(_keys["ok"]);
        Type("907");
        Press(_keys["ok"]);
        Assert.Equal("Denied", _display.text);
        Assert.Equal((Color)_config.WrongCodeColor, _display.color);
        Assert.False(_keys["ok"].interactable);

        Wait(1.9f);
        Assert.Equal("Denied", _display.text);
        Wait(0.1f);
        Assert.Equal("Cell?", _display.text);
        Assert.True(_keys["3"].interactable);
        Assert.Equal(0, LocalVariables.GetVariable("Lock Number").IntegerValue);
    }

    [Fact]
    public void DeleteTrimsTheEntryAndTheLastDigitBringsBackThatStagesPrompt()
    {
        Type("4");
        Press(_keys["del"]);
        Assert.Equal("Cell?", _display.text);
        Assert.False(_keys["del"].interactable);

        Type("41");
        Press(_keys["ok"]);
        Type("90");
        Press(_keys["del"]);
        Assert.Equal("9", _display.text);
        Press(_keys["del"]);
        Assert.Equal("Code?", _display.text);
    }

    [Fact]
    public void OkTurnsOnExactlyAtTheConfiguredLengthAndLocksTheDigits()
    {
        Type("4");
        Assert.False(_keys["ok"].interactable);
        Type("1");
        Assert.True(_keys["ok"].interactable);
        Assert.False(_keys["7"].interactable);

        Press(_keys["del"]);
        Assert.False(_keys["ok"].interactable);
        Assert.True(_keys["7"].interactable);
    }

    [Fact]
    public void AnotherMinigamesOpenEventLeavesTheKeypadAsItWas()
    {
        Type("41");
        Open("Taxi");
        Assert.Equal("41", _display.text);
        Assert.True(_keys["ok"].interactable);
    }
}
