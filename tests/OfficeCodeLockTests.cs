/*
 * Exercises the office code lock controller with a four-digit code of 2580, entered through ten
 * digit keys plus del and ok. The constructor builds the lock with its input image, text display,
 * keys and sounds, wires them into the controller's private fields, activates the lock and then
 * opens the OfficeCodeLock minigame. The tests check the prompt, the state of each key, and what
 * the lock shows after a correct code, after a wrong code and after deletes, including the
 * two-second return from the error state.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.OfficeCodeLock;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfficeCodeLockTests : SceneTest
{
    private readonly OfficeLockCellConfig _config = ScriptableObject.CreateInstance<OfficeLockCellConfig>();
    private readonly AudioClip _correctSound = new AudioClip();
    private readonly GameObject _lock;
    private readonly Image _input;
    private readonly TMP_Text _display;

    public OfficeCodeLockTests()
    {
        _config.CellCodeLength = 4;
        _config.CorrectCode = "2580";
        _config.CorrectCodeMessage = "Welcome";
        _config.WrongCodeMessage = "Error";
        _config.CorrectCodeSprite = new Sprite();
        _config.WrongCodeSprite = new Sprite();
        _config.DefaultInputSprite = new Sprite();
        _config.WrongCodeColor = new Color(1, 0, 0);
        _config.DefaultCodeColor = new Color(0, 0, 1);
        // Only the third entry has text, and it is the prompt the tests expect whenever no digits
        // are entered.
        _config.LockStateTexts = new List<string> { "", "", "Enter code", "" };

        // Sound is added next to the AudioSource because the success test reads the last clip
        // played from Sound.lastClip.
        _lock = Make("OfficeLock", null, typeof(OfficeCodeLockController), typeof(AudioSource), typeof(Sound));
        _input = Make<Image>("Input", _lock.transform);
        _display = Text(_lock.transform);
        var controller = _lock.GetComponent<OfficeCodeLockController>();
        Set(controller, "_inputField", _input);
        Set(controller, "_cellCodeText", _display);
        Set(controller, "_lockCellConfig", _config);
        // The keys are named "0" to "9", "del" and "ok", and the tests look them up by these names
        // in Keys.
        Set(controller, "_numberButtons", Enumerable.Range(0, 10).Select(i => Key<OfficeCodeLockButton>(i.ToString(), _lock.transform)).ToList());
        Set(controller, "_delButton", Key<OfficeCodeLockButton>("del", _lock.transform));
        Set(controller, "_okButton", Key<OfficeCodeLockButton>("ok", _lock.transform));
        Set(controller, "_correctCodeSound", _correctSound);
        Set(controller, "_wrongCodeSound", new AudioClip());
        _lock.SetActive(true);
        Open("OfficeCodeLock");
    }

    [Fact]
    public void ConfiguredCodeUnlocksWithTheCorrectSpriteMessageAndSound()
    {
        bool finished = false;
        void OnFinished(object sender, OfficeCodeLockFinishedEvent e) => finished = true;
        EventAggregator.Subscribe<OfficeCodeLockFinishedEvent>(OnFinished);
        Assert.Equal("Enter code", _display.text);
        Assert.Same(_config.DefaultInputSprite, _input.sprite);

        // Trace: with three digits, ok stays disabled. The fourth digit enables ok and disables
        // the digit keys, since the code length is 4.
        Type("258");
        Assert.False(Keys["ok"].interactable);
        Type("0");
        Assert.True(Keys["ok"].interactable);
        Assert.False(Keys["1"].interactable);
        Press(Keys["ok"]);
        EventAggregator.Unsubscribe<OfficeCodeLockFinishedEvent>(OnFinished);

        Assert.Equal("Welcome", _display.text);
        Assert.Same(_config.CorrectCodeSprite, _input.sprite);
        Assert.Same(_correctSound, _lock.GetComponent<Sound>().lastClip);
        Assert.True(finished);
    }

    [Fact]
    public void WrongCodeShowsTheWrongStateThenResetsAfterTwoSeconds()
    {
        Type("2581");
        Press(Keys["ok"]);
        Assert.Equal("Error", _display.text);
        Assert.Equal(_config.WrongCodeColor, _display.color);
        Assert.Same(_config.WrongCodeSprite, _input.sprite);

        // Nothing has changed after 1.9 s, and at 2.0 s the text, colour, sprite and digit keys
        // return to their defaults.
        Wait(1.9f);
        Assert.Equal("Error", _display.text);
        Wait(0.1f);
        Assert.Equal("Enter code", _display.text);
        Assert.Equal(_config.DefaultCodeColor, _display.color);
        Assert.Same(_config.DefaultInputSprite, _input.sprite);
        Assert.True(Keys["2"].interactable);
    }

    [Fact]
    public void DeleteTakesOffTheLastDigitAndOnTheLastOneShowsThePrompt()
    {
        // Trace: "25" becomes "2" and then empty. The empty entry shows the prompt again and
        // disables del.
        Type("25");
        Press(Keys["del"]);
        Assert.Equal("2", _display.text);
        Press(Keys["del"]);
        Assert.Equal("Enter code", _display.text);
        Assert.False(Keys["del"].interactable);
    }
}
