/*
 * Drives action lists and the engine through a test scene: camera-stack actions, posting and
 * waiting on events from EventContainer, the starter that runs lists at Start, and the start-game
 * event that spawns the taxi. Each test gets a fresh, active engine from the constructor. Objects
 * are made inactive by the scene helpers and are switched on by the tests themselves. Time passes
 * only through Wait and EngineLoop.Frame, so the tests control exactly when waiting actions and
 * Start calls run.
 */
using System;
using System.Collections.Generic;
using AC;
using SOLLETIX.Engine;
using SOLLETIX.Helpers;
using SOLLETIX.MiniGames.Events;
using SOLLETIX.MiniGames.PCScreen;
using SOLLETIX.MiniGames.Taxi.Events;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ActionTests : SceneTest
{
    /// <summary>
    /// Counts each Run call, so a test can see whether a list got past the action before it, and
    /// how many times.
    /// </summary>
    private sealed class Mark : AC.Action
    {
        public int Runs;

        public override float Run()
        {
            Runs++;
            return 0f;
        }
    }

    private readonly SOLLETIXGameEngine _engine;

    /// <summary>
    /// The engine is activated here, ahead of every test, and the camera and start-game tests then
    /// use it directly.
    /// </summary>
    public ActionTests()
    {
        _engine = Make<SOLLETIXGameEngine>("Engine", null);
        _engine.gameObject.SetActive(true);
    }

    /// <summary>
    /// The actions are added while the object is still inactive, and the list is returned active,
    /// ready for Interact.
    /// </summary>
    private static ActionList List(params AC.Action[] actions)
    {
        var list = Make<ActionList>("ActionList", null);
        list.actions.AddRange(actions);
        list.gameObject.SetActive(true);
        return list;
    }

    private static GameCamera2D Camera2D(string name) => Make<GameCamera2D>(name, null);

    [Fact]
    public void CameraActionsStackCamerasGivenAsFieldParameterAndConstantId()
    {
        // Trace: first becomes the default, second is pushed through parameter 4, third is pushed
        // through constant id 77, and GetLastCamera takes third. The next list takes second. The
        // last list pushes second, resets, and gets first, so a reset leaves only the default.
        GVar last = Global(SOLLETIXGameEngine.LAST_CAMERA_GLOBAL_VARIABLE_ID, "LastCamera", VariableType.GameObject);
        GameCamera2D first = Camera2D("Default"), second = Camera2D("Second"), third = Camera2D("Third");
        third.gameObject.AddComponent<ConstantID>().constantID = 77;
        foreach (GameCamera2D camera in new[] { first, second, third }) camera.gameObject.SetActive(true);
        ActionList list = List(
            new ActionSetSceneDefaultCamera { DefaultCamera = first },
            new ActionAddCameraToStack { CameraToAddID = 4 },
            new ActionAddCameraToStack { CameraToAddConstatntID = 77 },
            new ActionGetLastCamera());
        // The parameter's ID 4 matches CameraToAddID, so this action takes its camera from the
        // list's parameter, not from a field.
        list.parameters.Add(new ActionParameter { ID = 4, gameObject = second.gameObject });

        list.Interact();
        Assert.Same(third.gameObject, last.GameObjectValue);

        List(new ActionGetLastCamera()).Interact();
        Assert.Same(second.gameObject, last.GameObjectValue);
        List(new ActionAddCameraToStack { CameraToAdd = second }, new ActionResetCameraStack(), new ActionGetLastCamera()).Interact();
        Assert.Same(first.gameObject, last.GameObjectValue);
    }

    [Fact]
    public void GetCameraThrowsWithoutDefaultPopsTheLastAddedAndThenGivesTheDefault()
    {
        var stack = _engine.CameraStackController;
        GameCamera2D first = Camera2D("Default"), second = Camera2D("Second"), third = Camera2D("Third");
        // With no default set, GetCamera throws exactly System.Exception, because Assert.Throws
        // rejects subclasses.
        Assert.Throws<Exception>(() => stack.GetCamera());
        stack.SetDefaultCamera(first);
        Assert.Same(first, stack.GetCamera());
        stack.AddCamera(second);
        Assert.Same(second, stack.GetCamera());
        // Each GetCamera removes the camera it returns, and once the added cameras are gone, it
        // yields the default.
        Assert.Same(first, stack.GetCamera());
    }

    /// <summary>
    /// In the first row both indexes are -1, so the test expects the event to be found by its field
    /// and event names alone.
    /// </summary>
    [Theory]
    [InlineData("DefaultMinigameEvents", "OpenGameEvent", -1, -1)]
    [InlineData("TaxiEvents", "TaxiResetGameEvent", 0, 1)]
    public void PostActionPostsTheContainersEventByItsStoredNames(string field, string name, int fieldIndex, int eventIndex)
    {
        object received = null;
        void OnOpen(object sender, OpenGameEvent e) => received = e;
        void OnReset(object sender, TaxiResetGameEvent e) => received = e;
        EventAggregator.Subscribe<OpenGameEvent>(OnOpen);
        EventAggregator.Subscribe<TaxiResetGameEvent>(OnReset);
        Global(SOLLETIXGameEngine.MINIGAME_NAME_VARIABLE_ID, "Minigame", VariableType.String);

        List(new ActionEVROZOEventPost { fieldName = field, eventName = name, fieldIndex = fieldIndex, eventIndex = eventIndex }).Interact();
        EventAggregator.Unsubscribe<OpenGameEvent>(OnOpen);
        EventAggregator.Unsubscribe<TaxiResetGameEvent>(OnReset);

        // The event is read back by reflection from EventContainer's public static list named by
        // field and matched on its type name. Assert.Same then requires that the stored instance
        // itself was posted, not a new one.
        var events = (List<EVROZOEvent>)typeof(EventContainer).GetField(field).GetValue(null);
        Assert.Same(events.Find(e => e.GetType().Name == name), received);
    }

    [Fact]
    public void WaitActionHoldsItsListUntilTheEventIsPostedOnce()
    {
        var after = new Mark();
        ActionList list = List(new ActionEVROZOEventWait { fieldName = "TaxiEvents", eventName = "TaxiResetGameEvent" }, after);
        list.Interact();
        Wait(1f);
        Assert.Equal(0, after.Runs);

        EventAggregator.Post(this, new TaxiResetGameEvent());
        Wait(0.2f);
        Assert.Equal(1, after.Runs);
        EventAggregator.Post(this, new TaxiResetGameEvent());
        Wait(0.2f);
        Assert.Equal(1, after.Runs);
    }

    [Fact]
    public void WaitActionSubscribesAfreshWhenRunAgainAndFollowsItsStoredNames()
    {
        var after = new Mark();
        var wait = new ActionEVROZOEventWait { fieldName = "PCScreenEvents", eventName = "EndGameEvent", fieldIndex = 2, eventIndex = 0 };
        ActionList list = List(wait, after);
        // Each Interact must subscribe again. A FinishGameEvent post doesn't release the wait,
        // because only the EndGameEvent named in eventName does.
        for (int run = 1; run <= 2; run++)
        {
            list.Interact();
            EventAggregator.Post(this, new FinishGameEvent());
            Wait(0.3f);
            Assert.Equal(run - 1, after.Runs);
            EventAggregator.Post(this, new EndGameEvent());
            Wait(0.2f);
            Assert.Equal(run, after.Runs);
        }

        // The list is killed while waiting, and then a post is made. The next Interact still waits
        // (the count stays 2), so a post made between runs isn't carried into the new run, and
        // only the later post brings the count to 3.
        list.Interact();
        Wait(0.2f);
        list.Kill();
        EventAggregator.Post(this, new EndGameEvent());
        list.Interact();
        Wait(0.3f);
        Assert.Equal(2, after.Runs);
        EventAggregator.Post(this, new EndGameEvent());
        Wait(0.2f);
        Assert.Equal(3, after.Runs);
    }

    [Fact]
    public void UnityStarterRunsItsActionListsAtStart()
    {
        var mark = new Mark();
        var starter = Make<ActionListUnityStarter>("Starter", null);
        var list = Make<ActionList>("List", starter.transform);
        list.actions.Add(mark);
        starter.actionLists.Add(list);
        starter.gameObject.SetActive(true);
        Assert.Equal(0, mark.Runs);
        // Activating the starter runs nothing. Its lists run on the first frame after activation,
        // when Start is called.
        EngineLoop.Frame(FrameTime);
        Assert.Equal(1, mark.Runs);
    }

    [Fact]
    public void StartGameMakesTheTaxiOnceWithItsCameraInGlobalThreeAndTheMainCamera()
    {
        GVar taxiCamera = Global(SOLLETIXGameEngine.TAXI_CAMERA_GLOBAL_VARIABLE_ID, "TaxiCamera", VariableType.GameObject);
        var main = Make<Camera>("Main Camera", null);
        main.gameObject.tag = "MainCamera";
        main.gameObject.SetActive(true);
        // The taxi is made an asset, so it counts as inactive in the hierarchy, and
        // FindObjectsOfType below sees only the spawned copy's camera.
        GameObject taxi = EngineLoop.MakeAsset(Make("Taxi", null));
        Make("TaxiCamera", taxi.transform, typeof(Camera), typeof(GameCamera2D));
        Make("TaxiCanvas", taxi.transform, typeof(Canvas));
        Set(_engine, "_taxiPrefab", taxi);
        EngineLoop.Frame(FrameTime);
        var post = new ActionEVROZOEventPost { fieldName = "EngineEvents", eventName = "StartGameEvent" };

        // The post action is run directly, without a list. While the engine is disabled, the start
        // event leaves the taxi-camera global unset.
        _engine.enabled = false;
        post.Run();
        Assert.Null(taxiCamera.GameObjectValue);
        _engine.enabled = true;
        post.Run();
        post.Run();

        // Two posts with the engine enabled still leave a single GameCamera2D, so the taxi is
        // spawned once. The global holds the spawned camera, whose parent is not the asset. The
        // canvas gets the camera tagged MainCamera.
        Assert.Single(Object.FindObjectsOfType<GameCamera2D>());
        Assert.Same(Object.FindObjectOfType<GameCamera2D>().gameObject, taxiCamera.GameObjectValue);
        Assert.NotSame(taxi, taxiCamera.GameObjectValue.transform.parent.gameObject);
        Assert.Same(main, Object.FindObjectOfType<Canvas>().worldCamera);
    }
}
