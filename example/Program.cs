// The engine's part for the station code lock: builds the minigame's scene as the game's scene
// holds it, opens it through an action list, then presses the keys given as arguments
// (digits, del, ok) and prints the keypad's display after each.
using System;
using System.Collections.Generic;
using AC;
using SOLLETIX.Engine;
using SOLLETIX.MiniGames.StationCodeLock;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

const float FrameTime = 0.1f;

// There is no editor to hold variables, so the global minigame-name variable and the scene's local
// "Lock Number" integer are registered by hand before any script runs; Lock Number starts at 0.
GlobalVariables.vars.Add(new GVar(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID, "Minigame Name", VariableType.String));
LocalVariables.localVars.Add(new GVar(0, "Lock Number", VariableType.Integer));

var config = ScriptableObject.CreateInstance<LockCellConfig>();
// These lengths match the pairs below: each cell number has 2 digits and each code has 4.
config.CellNumberLength = 2;
config.CellCodeLength = 4;
config.CorrectCellCodePairs = new List<LockCellModel>
{
    new LockCellModel { CellNumber = "12", CellCode = "3456" },
    new LockCellModel { CellNumber = "07", CellCode = "1999" }
};
config.CorrectCodeMessage = "OPEN";
config.WrongCodeMessage = "WRONG";
config.CorrectCodeColor = new Color32(0, 160, 0, 255);
config.WrongCodeColor = new Color32(200, 0, 0, 255);
// Holds one prompt per CodeLockState value, indexed by that value: NumberStart shows "ENTER CELL",
// CodeStart shows "ENTER CODE", and both input stages show an empty prompt.
config.LockStateTexts = new List<string> { "ENTER CELL", "", "ENTER CODE", "" };
config.TextFontSize = 24;
config.NumbersFontSize = 36;
foreach (LockCellModel pair in config.CorrectCellCodePairs)
{
    // Printing the valid pairs tells the user which digits to pass as arguments.
    Console.WriteLine($"cell {pair.CellNumber}, code {pair.CellCode}");
}

EngineLoop.Create("SOLLETIXGameEngine", null, typeof(SOLLETIXGameEngine)).SetActive(true);

// As a root, the keypad starts inactive, so all its serialized fields can be set before its
// scripts wake; it is activated only after that.
GameObject keypad = EngineLoop.Create("StationCodeLock", null, typeof(CodeLockController), typeof(AudioSource), typeof(Sound));
var display = EngineLoop.Create("Display", keypad.transform, typeof(TMP_Text)).GetComponent<TMP_Text>();
var keys = new Dictionary<string, Button>();
// Makes one labelled key under the keypad, gives the key's script its label, and files its Button
// under the lower-cased label, so the arguments del and ok match "Del" and "OK" in any case.
CodeLockButton Key(string label)
{
    GameObject key = EngineLoop.Create(label, keypad.transform, typeof(Button), typeof(AudioSource), typeof(Sound), typeof(CodeLockButton));
    var text = EngineLoop.Create("Label", key.transform, typeof(TMP_Text)).GetComponent<TMP_Text>();
    text.text = label;
    EngineLoop.SetField(key.GetComponent<CodeLockButton>(), "_buttonText", text);
    keys[label.ToLowerInvariant()] = key.GetComponent<Button>();
    return key.GetComponent<CodeLockButton>();
}
var digits = new List<CodeLockButton>();
// The keys are added in order, so index i of the list is the key for digit i.
for (int i = 0; i < 10; i++)
{
    digits.Add(Key(i.ToString()));
}
var controller = keypad.GetComponent<CodeLockController>();
EngineLoop.SetField(controller, "_cellCodeText", display);
EngineLoop.SetField(controller, "_lockCellConfig", config);
EngineLoop.SetField(controller, "_numberButtons", digits);
EngineLoop.SetField(controller, "_delButton", Key("Del"));
EngineLoop.SetField(controller, "_okButton", Key("OK"));
keypad.SetActive(true);

// The starter's one-action list posts OpenGameEvent from DefaultMinigameEvents; the minigame name
// is set to the keypad object's name before the starter becomes active.
GameObject starter = EngineLoop.Create("OpenStationCodeLock", null, typeof(ActionList), typeof(ActionListUnityStarter));
var actionList = starter.GetComponent<ActionList>();
actionList.actions.Add(new ActionEVROZOEventPost { fieldName = "DefaultMinigameEvents", eventName = "OpenGameEvent" });
starter.GetComponent<ActionListUnityStarter>().actionLists.Add(actionList);
GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID).TextValue = "StationCodeLock";
starter.SetActive(true);
// This one frame lets the new scripts run Start and their first coroutine steps before the
// display's first text is printed.
EngineLoop.Frame(FrameTime);
Console.WriteLine($"> {display.text}");

foreach (string arg in args)
{
    // An unknown argument ends the run with exit code 1, and none of the later keys is pressed.
    if (!keys.TryGetValue(arg.ToLowerInvariant(), out Button button))
    {
        Console.Error.WriteLine($"unknown key '{arg}': give digits, del or ok");
        return 1;
    }
    // A key that is switched off is reported and skipped, and no frame is advanced for it.
    if (!button.interactable)
    {
        Console.WriteLine($"{arg}: key is off");
        continue;
    }
    button.onClick.Invoke();
    // One frame after the click lets any coroutine that the click started take a step before the
    // display is printed.
    EngineLoop.Frame(FrameTime);
    Console.WriteLine($"{arg} > {display.text}");
    if (display.text == config.WrongCodeMessage)
    {
        EngineLoop.Frame(FrameTime, 25);
        Console.WriteLine($"2.5 s later > {display.text}");
    }
}
// Nothing in this program writes this variable after registering it, so any value other than 0
// comes from the minigame's scripts.
Console.WriteLine($"Lock Number: {LocalVariables.GetVariable("Lock Number").IntegerValue}");
return 0;
