/*
 * Checks the platform layer. The constructor redirects console output into _log so tests can
 * assert on logged messages, points Resources.root at a fresh temp folder where GamesIds writes
 * games-ids.xml, and registers the demo global. Dispose undoes both. Tests cover how
 * PlatformManager is created from actions, and achievement granting and reading through Galaxy,
 * iOS and Android. They also cover Android id lookup, the debug console, singleton lifetime and
 * the share link.
 */
using System;
using System.IO;
using AC;
using Base;
using SOLLETIX.Engine;
using Systems.Platforms;
using Systems.Reporting;
using Systems.Services;
using UnityEngine;
using Xunit;

public class PlatformTests : SceneTest, IDisposable
{
    /// <summary>Another script that reads the console singleton in its own Awake.</summary>
    private sealed class ConsoleReader : MonoBehaviour
    {
        /// <summary>
        /// Reads the singleton during Awake before the scene's own console has woken. The singleton
        /// test checks that this read still finds the console placed in the scene.
        /// </summary>
        private void Awake() => _ = GenericSingleton<OnScreenDebugConsole>.Instance;
    }

    private readonly StringWriter _log = new StringWriter();
    /// <summary>
    /// The original writers are kept so Dispose can restore them.
    /// </summary>
    private readonly TextWriter _out = Console.Out, _error = Console.Error;
    /// <summary>
    /// A new folder name per test object keeps one test's games-ids.xml away from the others.
    /// </summary>
    private readonly string _resources = Path.Combine(Path.GetTempPath(), "games-ids-" + Guid.NewGuid().ToString("N"));

    public PlatformTests()
    {
        Console.SetOut(_log);
        Console.SetError(_log);
        Resources.root = _resources;
        // The demo flag is registered because SetAchievement reads this variable.
        Global(SOLLETIXGameEngine.IS_DEMO_VARIABLE_ID, "Demo", VariableType.Boolean);
    }

    public void Dispose()
    {
        Console.SetOut(_out);
        Console.SetError(_error);
        // The folder exists only when a test called GamesIds.
        if (Directory.Exists(_resources)) Directory.Delete(_resources, true);
    }

    private void GamesIds(string xml)
    {
        Directory.CreateDirectory(Path.Combine(_resources, "Assets", "Resources"));
        File.WriteAllText(Path.Combine(_resources, "Assets", "Resources", "games-ids.xml"), xml);
    }

    [Fact]
    public void PlatformActionsMakeTheManagerWhichStartsGalaxyAndPicksNoPlatformHere()
    {
        ActionList list = Make<ActionList>("List", null);
        list.actions.Add(new PlatformLoad());
        list.actions.Add(new PlatformSave());
        list.gameObject.SetActive(true);
        // Running the list creates a PlatformManager named after its type. Galaxy is not created
        // until a frame has passed.
        list.Interact();
        PlatformManager manager = GenericSingleton<PlatformManager>.Instance;
        Assert.Equal("PlatformManager", manager.name);
        Assert.True(GogGalaxyManager.Instance == null);

        EngineLoop.Frame(FrameTime);
        Assert.True(GogGalaxyManager.Instance.UserInitialized);
        // No platform is picked here, so the manager is not signed in and a report records no
        // progress.
        Assert.False(manager.IsAuthenticated());
        manager.ReportAchievement("ACH_ONE");
        Assert.Empty(Social.reportedProgress);
    }

    [Fact]
    public void SetAchievementGrantsThroughGalaxyUnlessCheatsOrNoSignedInUser()
    {
        // Only ACH_WIN is granted. ACH_NONE runs before Galaxy is initialized, ACH_CHEAT runs with
        // the demo flag on, and ACH_SIGNED_OUT runs with no initialized user.
        new SetAchievement { AchievementName = "ACH_NONE" }.Run();
        GogGalaxyManager.Initialize();
        GlobalVariables.GetVariable(SOLLETIXGameEngine.IS_DEMO_VARIABLE_ID).BooleanValue = true;
        new SetAchievement { AchievementName = "ACH_CHEAT" }.Run();
        GlobalVariables.GetVariable(SOLLETIXGameEngine.IS_DEMO_VARIABLE_ID).BooleanValue = false;
        new SetAchievement { AchievementName = "ACH_WIN" }.Run();
        GogGalaxyManager.Instance.UserInitialized = false;
        new SetAchievement { AchievementName = "ACH_SIGNED_OUT" }.Run();

        var achievements = GogGalaxyManager.Instance.StatsAndAchievements;
        Assert.True(achievements.GetAchievement("ACH_WIN"));
        Assert.False(achievements.GetAchievement("ACH_NONE"));
        Assert.False(achievements.GetAchievement("ACH_CHEAT"));
        Assert.False(achievements.GetAchievement("ACH_SIGNED_OUT"));
    }

    [Fact]
    public void GetAchievementStoresGalaxysUnlockStateInTheVariableNamedLikeIt()
    {
        GVar won = Global(40, "ACH_WIN", VariableType.Boolean);
        GVar lost = Global(41, "ACH_LOST", VariableType.Boolean);
        lost.BooleanValue = true;
        // Before Galaxy is initialized, the variable is left as it was.
        GenericSingleton<AchievementSystem>.Instance.GetAchievement("ACH_WIN");
        Assert.False(won.BooleanValue);

        GogGalaxyManager.Initialize();
        GogGalaxyManager.Instance.StatsAndAchievements.SetAchievement("ACH_WIN");
        GenericSingleton<AchievementSystem>.Instance.GetAchievement("ACH_WIN");
        // A locked achievement overwrites a variable preset to true with false. A name with no
        // variable only logs a message.
        GenericSingleton<AchievementSystem>.Instance.GetAchievement("ACH_LOST");
        GenericSingleton<AchievementSystem>.Instance.GetAchievement("ACH_UNKNOWN");
        Assert.True(won.BooleanValue);
        Assert.False(lost.BooleanValue);
        Assert.Contains("'ACH_UNKNOWN' doesn't exists", _log.ToString());
    }

    [Fact]
    public void IosReportsThroughSocialAndStoresTheResultUnderTheAchievement()
    {
        GVar variable = Global(40, "ACH_WIN", VariableType.Boolean);
        var ios = new IOSPlatform();
        // A report before Authenticate stores nothing.
        ios.ReportAchievement("ACH_WIN", 100);
        Assert.False(variable.BooleanValue);

        ios.Authenticate();
        Assert.True(ios.IsAuthenticated());
        ios.ReportAchievement("ACH_WIN", 100);
        ios.ReportAchievement("ACH_UNKNOWN", 50);
        Assert.True(variable.BooleanValue);
        Assert.Equal(100, Social.reportedProgress["ACH_WIN"]);
        Assert.Contains("'ACH_UNKNOWN' doesn't exists", _log.ToString());
    }

    [Fact]
    public void AndroidReportsTheIdResolvedFromGamesIdsAndKeepsTheScreenAwake()
    {
        // The name "first_win" maps through the "achievement_first_win" entry to the id that is
        // reported.
        GamesIds("<resources><string name=\"achievement_first_win\">CgkI_win</string></resources>");
        GVar variable = Global(40, "first_win", VariableType.Boolean);
        Screen.sleepTimeout = 0;
        // Creating the Android platform sets the screen to never sleep.
        var android = new AndroidPlatform();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        android.Authenticate();
        Assert.True(android.IsAuthenticated());
        android.ReportAchievement("first_win", 100);
        Assert.Equal(100, Social.reportedProgress["CgkI_win"]);
        Assert.True(variable.BooleanValue);
    }

    [Fact]
    public void AndroidResolverTakesTheFirstAchievementEntryAndGivesEmptyOtherwise()
    {
        // Without a games-ids file every lookup gives an empty string.
        Assert.Equal("", new AndroidAchievementResolver().GetAchievementIdByName("first_win"));
        GamesIds("<resources>" +
            "<string name=\"leaderboard_first_win\">board</string>" +
            "<string name=\"achievement_first_win\">first</string>" +
            "<string name=\"achievement_a_first_win\">second</string>" +
            "<string name=\"achievement_empty\"></string>" +
            "</resources>");
        var resolver = new AndroidAchievementResolver();
        // The leaderboard entry is ignored, and the earlier achievement entry wins over
        // "achievement_a_first_win". An empty value or a missing name gives "".
        Assert.Equal("first", resolver.GetAchievementIdByName("first_win"));
        Assert.Equal("", resolver.GetAchievementIdByName("empty"));
        Assert.Equal("", resolver.GetAchievementIdByName("last_loss"));
    }

    [Fact]
    public void SwitchIsAlwaysSignedInAndEpicNever()
    {
        Assert.True(new NintendoSwitchPlatform().IsAuthenticated());
        Assert.False(new EpicGamesPlatform().IsAuthenticated());
    }

    [Fact]
    public void DebugConsoleDrawsItsLinesOnlyWhileEnabledInTheInspector()
    {
        var console = Make<OnScreenDebugConsole>("Console", null);
        console.gameObject.SetActive(true);
        console.AddText("first");
        console.AddText("second");
        EngineLoop.Frame(FrameTime);
        // Added lines are not drawn until _isEnabled is set. Once set, they are drawn as one text
        // with a newline after each line.
        Assert.Empty(GUI.drawn);

        Set(console, "_isEnabled", true);
        EngineLoop.Frame(FrameTime);
        Assert.Equal("first" + Environment.NewLine + "second" + Environment.NewLine, Assert.Single(GUI.drawn).text);
    }

    [Fact]
    public void SingletonFindsOrMakesOneAndLaterCopiesDestroyThemselves()
    {
        AchievementSystem first = GenericSingleton<AchievementSystem>.Instance;
        // The first read creates an object named after the type. A copy activated later destroys
        // its own game object.
        Assert.Equal("AchievementSystem", first.name);
        var copy = Make<AchievementSystem>("Copy", null);
        copy.gameObject.SetActive(true);
        Assert.True(copy.gameObject == null);
        Assert.Same(first, GenericSingleton<AchievementSystem>.Instance);

        var kept = Make<DontDestroyMonoBehaviour>("Kept", null);
        kept.gameObject.SetActive(true);
        // DontDestroyMonoBehaviour moves its object to the DontDestroyOnLoad scene, taking a child
        // console with it. That console becomes the singleton.
        Assert.Equal("DontDestroyOnLoad", kept.gameObject.scene.name);
        var console = Make<OnScreenDebugConsole>("Console", kept.transform);
        Assert.Same(console, GenericSingleton<OnScreenDebugConsole>.Instance);
        Assert.Equal("DontDestroyOnLoad", console.gameObject.scene.name);

        // After a scene change a console in the new scene becomes the instance, even though the
        // reader's Awake asks for it first.
        EngineLoop.NewScene();
        GameObject scene = Make("Scene", null);
        Make<ConsoleReader>("Reader", scene.transform);
        var early = Make<OnScreenDebugConsole>("Console", scene.transform);
        scene.SetActive(true);
        Assert.True(early.gameObject != null);
        Assert.Same(early, GenericSingleton<OnScreenDebugConsole>.Instance);
    }

    [Fact]
    public void ShareLinkOpensItsLink()
    {
        var share = Make<ShareLink>("Share", null);
        share.Link = "https://example.org/game";
        // The link is checked through the OpenURL line written to the redirected console.
        share.GoToLink();
        Assert.Contains("OpenURL: https://example.org/game", _log.ToString());
    }
}
