/*
 * Tests the Variables component and VarPreset. Component builds a Variables object holding the
 * given GVars. When loadedFromSave is set, it also adds RememberVariables with LoadedData set,
 * which imitates state restored from a save. One engine frame then lets start-up link syncing
 * happen. Preset tests cover id choice, stored values and how a preset follows a changed variable
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using UnityEngine;
using Xunit;

public class VariablesTests : SceneTest
{
    private static Variables Component(bool loadedFromSave, params GVar[] vars)
    {
        var variables = Make<Variables>("Variables", null);
        variables.vars.AddRange(vars);
        if (loadedFromSave) variables.gameObject.AddComponent<RememberVariables>().LoadedData = true;
        // The variables are added before activation so they are present when start-up logic runs.
        variables.gameObject.SetActive(true);
        return variables;
    }

    [Fact]
    public void VariablesComponentFindsItsVariablesAndSyncsTheirLinksAtStart()
    {
        // Score has updateLinkOnStart set and takes 7 from its link. Name does not, and pushes
        // "Ann" to its link.
        var score = new GVar(1, "Score", VariableType.Integer) { updateLinkOnStart = true, link = new GVar(0, "", VariableType.Integer) { IntegerValue = 7 } };
        var name = new GVar(2, "Name", VariableType.String) { TextValue = "Ann", link = new GVar(0, "", VariableType.String) };
        Variables variables = Component(false, score, name);
        EngineLoop.Frame(FrameTime);

        Assert.Equal(7, score.IntegerValue);
        Assert.Equal("Ann", name.link.TextValue);
        Assert.Same(score, variables.GetVariable(1));
        Assert.Same(name, variables.GetVariable("Name", VariableType.String));
        // Id 1 exists, but it is an Integer, so asking for a String returns null.
        Assert.Null(variables.GetVariable(1, VariableType.String));
        Assert.Null(variables.GetVariable("Missing"));
        Assert.Equal("Ann", variables.GetTranslatableString(1));
    }

    [Fact]
    public void VariablesLoadedFromASaveAreLeftAloneAtStart()
    {
        var score = new GVar(1, "Score", VariableType.Integer) { IntegerValue = 3, updateLinkOnStart = true, link = new GVar(0, "", VariableType.Integer) { IntegerValue = 7 } };
        var name = new GVar(2, "Name", VariableType.String) { TextValue = "Ann", link = new GVar(0, "", VariableType.String) };
        // With LoadedData set, neither direction of syncing happens, so Score stays 3 and the
        // link's text stays empty.
        Component(true, score, name);
        EngineLoop.Frame(FrameTime);
        Assert.Equal(3, score.IntegerValue);
        Assert.Equal("", name.link.TextValue);
    }

    [Fact]
    public void PresetsTakeTheNextFreeIdAndFollowTheVariableList()
    {
        var flag = new GVar(0, "Flag", VariableType.Boolean) { BooleanValue = true };
        var text = new GVar(1, "Text", VariableType.String) { TextValue = "hi" };
        // Ids 0, 1 and 2 are taken, so the preset gets 3.
        var preset = new VarPreset(new List<GVar> { flag, text }, new[] { 0, 1, 2 });
        Assert.Equal(3, preset.ID);
        // The Boolean true is stored as val 1.
        Assert.Equal(1, preset.GetPresetValue(0).val);
        Assert.Equal("hi", preset.GetPresetValue(1).textVal);

        var number = new GVar(5, "Number", VariableType.Float) { FloatValue = 2.5f };
        // The preset's values follow the new list: flag's entry is dropped and number's is added,
        // giving ids 1 and 5.
        preset.UpdateCollection(new List<GVar> { text, number });
        Assert.Equal(new[] { 1, 5 }, preset.presetValues.Select(v => v.id));
        Assert.Null(preset.GetPresetValue(0));
        // Asking for a variable with no entry adds one. The second call returns that same entry,
        // so the count is 3 and not 4.
        PresetValue added = preset.GetPresetValue(flag);
        Assert.Same(added, preset.GetPresetValue(flag));
        Assert.Equal(3, preset.presetValues.Count);
    }
}
