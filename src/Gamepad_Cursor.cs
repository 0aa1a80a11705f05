/*
 * Drives a virtual Mouse from the KickStarter pointer, or from the first active touch under
 * touch-screen input, after each input system update, and the gamepad south button or any touch
 * holds its left button. OnEnable creates or re-adds the device, pairs it with the player's user
 * and subscribes; OnDisable unsubscribes; OnDestroy also removes the device. With
 * isCustomCursorUse set, a UI cursor follows the same point.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem.Users;

public class Gamepad_Cursor : MonoBehaviour
{
    [SerializeField]
    private PlayerInput playerInput;

    [SerializeField]
    private RectTransform cursorTransform;

    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private RectTransform canvasTransform;

    [SerializeField]
    private bool isCustomCursorUse;

    /// <summary>
    /// Last left-button state written to the device; a new button state is pushed only when this
    /// changes.
    /// </summary>
    private bool previousMouseState;

    private Mouse virtualMouse;
    private Camera mainCamera;

    private void OnEnable()
    {
        mainCamera = Camera.main;

        // A device kept from an earlier enable is re-added instead of creating another.
        if (virtualMouse == null)
        {
            virtualMouse = (Mouse)InputSystem.AddDevice("VirtualMouse");
        }
        else if (!virtualMouse.added)
        {
            InputSystem.AddDevice(virtualMouse);
        }

        InputUser.PerformPairingWithDevice(virtualMouse, playerInput.user);

        if (cursorTransform != null)
        {
            InputState.Change(virtualMouse.position, cursorTransform.anchoredPosition);
        }

        InputSystem.onAfterUpdate += AfterUpdateMotion;

        var mousePosition = AC.KickStarter.playerInput.GetMousePosition();

        // Seeds the position so the first delta in AfterUpdateMotion is measured from the current
        // pointer.
        InputState.Change(virtualMouse.position, mousePosition);
        AnchorCursor(mousePosition);
    }

    private void OnDisable()
    {
        InputSystem.onAfterUpdate -= AfterUpdateMotion;
    }

    private void OnDestroy()
    {
        if (virtualMouse != null && virtualMouse.added)
        {
            InputSystem.RemoveDevice(virtualMouse);
        }

        InputSystem.onAfterUpdate -= AfterUpdateMotion;
    }



    private void AfterUpdateMotion()
    {
        if (virtualMouse == null)
        {
            return;
        }

        Vector2 pos = AC.KickStarter.playerInput.GetMousePosition();

        int touchCount = AC.KickStarter.playerInput.InputTouchCountDelegate();

        if (AC.KickStarter.settingsManager.inputMethod == AC.InputMethod.TouchScreen && touchCount != 0)
        {
            pos = UnityEngine.InputSystem.EnhancedTouch.Touch.activeTouches[0].screenPosition;
        }


        // Delta is read before the position is overwritten, so a move from (100,50) to (110,40)
        // gives (10,-10).
        Vector2 delta = pos - virtualMouse.position.ReadValue();
        InputState.Change(virtualMouse.position, pos);
        InputState.Change(virtualMouse.delta, delta);

        // With no gamepad connected this is false.
        bool pressed = Gamepad.current?.buttonSouth.isPressed ?? false;
        bool fireState = pressed || (AC.KickStarter.playerInput.InputTouchCountDelegate() != 0);

        if (previousMouseState != fireState)
        {
            // Copying the full state keeps the position and delta just written and changes only
            // the left button.
            virtualMouse.CopyState(out MouseState mouseState);
            mouseState = mouseState.WithButton(MouseButton.Left, fireState);
            InputState.Change(virtualMouse, mouseState);
            previousMouseState = fireState;
        }

        AnchorCursor(pos);
    }

    private void AnchorCursor(Vector2 position)
    {
        if (!isCustomCursorUse) return;

        // A Screen Space Overlay canvas needs a null camera for the conversion; other modes use
        // the main camera cached in OnEnable.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasTransform,
            position,
            canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : mainCamera,
            out Vector2 anchoredPosition);
        cursorTransform.anchoredPosition = anchoredPosition;
    }
}
