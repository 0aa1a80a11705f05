using AC;
using Base;
using SOLLETIX.Engine;
using Systems.Services;
using UnityEngine;

[System.Serializable]
public class SetAchievement : Action
{
    public override ActionCategory Category => ActionCategory.Custom;

    public override string Title => "Set Achievement";

    public override string Description => "Set achievement by name";

    public string AchievementName;

    public override float Run()
    {
        // The demo flag is read as the cheats flag, and no achievement is granted while it is true.
        bool cheats = GlobalVariables.GetVariable(SOLLETIXGameEngine.IS_DEMO_VARIABLE_ID).BooleanValue;

        if (cheats)
        {
            return 0;
        }

        Debug.Log("Achievement getted: " + AchievementName);

        GenericSingleton<AchievementSystem>.Instance.SetAchievement(AchievementName);

        return 0;
    }

    /// <summary>
    /// Skipping runs the same cheat check and grant as playing.
    /// </summary>
    public override void Skip()
    {
        Run();
    }
}
