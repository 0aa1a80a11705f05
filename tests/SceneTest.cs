using System;
using System.Collections.Generic;
using AC;
using SOLLETIX.Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part: each test starts from a fresh scene and builds its objects as the
/// scene loader does (inactive, fields set by name, then activated).
/// </summary>
public abstract class SceneTest
{
    protected const float FrameTime = 0.1f;

    protected SceneTest()
    {
        EngineLoop.NewScene();
    }

    protected static GameObject Make(string name, Transform parent, params Type[] components) =>
        EngineLoop.Create(name, parent, components);

    protected static T Make<T>(string name, Transform parent, params Type[] others) where T : Component
    {
        GameObject go = EngineLoop.Create(name, parent, others);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static void Set(object target, string field, object value) => EngineLoop.SetField(target, field, value);

    protected static TMP_Text Text(Transform parent, string text = "")
    {
        var label = Make<TMP_Text>("Text", parent);
        label.text = text;
        return label;
    }

    /// <summary>The keypad keys made by Key, by label.</summary>
    protected readonly Dictionary<string, Button> Keys = new Dictionary<string, Button>();

    /// <summary>A keypad key: a button with a click sound and a label, whose script reports the label.</summary>
    protected T Key<T>(string label, Transform keypad) where T : Component
    {
        var key = Make<T>(label, keypad, typeof(Button), typeof(AudioSource), typeof(Sound));
        Set(key, "_buttonText", Text(key.transform, label));
        Keys[label] = key.GetComponent<Button>();
        return key;
    }

    protected void Type(string keys)
    {
        foreach (char key in keys) Press(Keys[key.ToString()]);
    }

    protected static GVar Global(int id, string label, VariableType type)
    {
        var variable = new GVar(id, label, type);
        GlobalVariables.vars.Add(variable);
        return variable;
    }

    /// <summary>Clicks a button as the event system does, which only reaches interactable ones.</summary>
    protected static void Press(Button button)
    {
        Assert.True(button.interactable, button.name + " is not interactable");
        button.onClick.Invoke();
    }

    protected static void Wait(float seconds) => EngineLoop.Frame(FrameTime, (int)Math.Round(seconds / FrameTime));

    /// <summary>Opens a minigame as the game's action lists do: its name into global 6, then OpenGameEvent.</summary>
    protected static void Open(string minigame)
    {
        (GlobalVariables.GetVariable(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID)
            ?? Global(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID, "Minigame", VariableType.String)).TextValue = minigame;
        new ActionEVROZOEventPost { fieldName = "DefaultMinigameEvents", eventName = "OpenGameEvent" }.Run();
    }
}
