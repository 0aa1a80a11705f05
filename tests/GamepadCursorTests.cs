/*
 * Checks the gamepad cursor, which pairs one virtual Mouse with a PlayerInput, moves it to the
 * pointer or the first touch, and presses its left button from the gamepad's south button or a
 * touch. The constructor puts the pointer at (100, 200) and the canvas at (960, 540), and wires
 * the cursor's private fields before activating it.
 */
using AC;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using Xunit;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;

public class GamepadCursorTests : SceneTest
{
    private readonly Gamepad_Cursor _cursor;
    private readonly RectTransform _cursorImage;
    private readonly UnityEngine.InputSystem.PlayerInput _player;

    public GamepadCursorTests()
    {
        // The pointer is set before the cursor exists, so the virtual mouse should start at (100,
        // 200).
        KickStarter.playerInput.mousePosition = new Vector2(100, 200);
        _cursor = Make<Gamepad_Cursor>("Cursor", null);
        _player = Make<UnityEngine.InputSystem.PlayerInput>("Player", _cursor.transform);
        _cursorImage = Make<RectTransform>("CursorImage", _cursor.transform, typeof(RectTransform));
        var canvas = Make<Canvas>("Canvas", _cursor.transform, typeof(RectTransform));
        canvas.transform.position = new Vector3(960, 540, 0);
        Set(_cursor, "playerInput", _player);
        Set(_cursor, "cursorTransform", _cursorImage);
        Set(_cursor, "canvas", canvas);
        Set(_cursor, "canvasTransform", canvas.GetComponent<RectTransform>());
        Set(_cursor, "isCustomCursorUse", true);
        _cursor.gameObject.SetActive(true);
    }

    /// <summary>
    /// Assert.Single requires exactly one device paired to the player, and the cast requires that
    /// device to be a Mouse.
    /// </summary>
    private Mouse VirtualMouse => (Mouse)Assert.Single(_player.user.pairedDevices);

    [Fact]
    public void VirtualMouseFollowsThePointerAndTheGamepadsSouthButton()
    {
        Mouse mouse = VirtualMouse;
        Assert.True(mouse.added);
        Assert.Equal(new Vector2(100, 200), mouse.position.ReadValue());

        var gamepad = (Gamepad)InputSystem.AddDevice("Gamepad");
        KickStarter.playerInput.mousePosition = new Vector2(1000, 600);
        InputState.Change(gamepad.buttonSouth, 1f);
        EngineLoop.Frame(FrameTime);
        Assert.Equal(new Vector2(1000, 600), mouse.position.ReadValue());
        Assert.True(mouse.leftButton.isPressed);
        // (40, 60) equals the pointer minus the canvas position, (1000 − 960, 600 − 540).
        Assert.Equal(new Vector2(40, 60), _cursorImage.anchoredPosition);

        InputState.Change(gamepad.buttonSouth, 0f);
        EngineLoop.Frame(FrameTime);
        Assert.False(mouse.leftButton.isPressed);

        // Turning the object off and on keeps the same paired mouse, while destroying the object
        // removes that mouse from the input system.
        _cursor.gameObject.SetActive(false);
        _cursor.gameObject.SetActive(true);
        Assert.Same(mouse, VirtualMouse);
        Object.Destroy(_cursor.gameObject);
        Assert.False(mouse.added);
    }

    [Fact]
    public void OnATouchScreenTheFirstTouchMovesAndPressesTheMouse()
    {
        // Two touches are active, and the first one alone decides the mouse's position and press.
        KickStarter.settingsManager.inputMethod = InputMethod.TouchScreen;
        KickStarter.playerInput.touchCount = 2;
        Touch.activeTouches.Add(new Touch(new Vector2(300, 400)));
        Touch.activeTouches.Add(new Touch(new Vector2(900, 900)));
        EngineLoop.Frame(FrameTime);
        Assert.Equal(new Vector2(300, 400), VirtualMouse.position.ReadValue());
        Assert.True(VirtualMouse.leftButton.isPressed);
    }

    [Fact]
    public void TheButtonIsOnlyWrittenWhenItsStateChanges()
    {
        // After a frame with no press, the test presses the button itself. The next frame sees no
        // change in the cursor's own input and writes nothing, so the test's press survives.
        EngineLoop.Frame(FrameTime);
        InputState.Change(VirtualMouse.leftButton, 1f);
        EngineLoop.Frame(FrameTime);
        Assert.True(VirtualMouse.leftButton.isPressed);
    }
}
