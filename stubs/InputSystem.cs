// Stand-in for Unity's Input System package: devices (mouse, gamepad), their controls and state,
// input users and pairing, enhanced touch and the after-update callback that EngineLoop raises
// once a frame. There is no hardware here; scene code changes the state.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl<TValue> where TValue : struct
    {
        internal TValue value;
        public TValue ReadValue() => value;
    }

    public class InputDevice
    {
        public bool added { get; internal set; }
    }

    public class Mouse : InputDevice
    {
        public Vector2Control position { get; } = new Vector2Control();
        public Vector2Control delta { get; } = new Vector2Control();
        public ButtonControl leftButton { get; } = new ButtonControl();

        public void CopyState(out MouseState state)
        {
            state = new MouseState { position = position.value, delta = delta.value };
            state = state.WithButton(MouseButton.Left, leftButton.isPressed);
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }
        public ButtonControl buttonSouth { get; } = new ButtonControl();
    }

    public static class InputSystem
    {
        public static event Action onAfterUpdate;

        /// <summary>Adds a device of the named layout: "VirtualMouse" or "Gamepad".</summary>
        public static InputDevice AddDevice(string layout)
        {
            InputDevice device = layout switch
            {
                "VirtualMouse" => new Mouse(),
                "Gamepad" => new Gamepad(),
                _ => throw new ArgumentException($"Cannot find layout '{layout}'", nameof(layout))
            };
            AddDevice(device);
            return device;
        }

        public static void AddDevice(InputDevice device)
        {
            if (device.added) return;
            device.added = true;
            if (device is Gamepad gamepad) Gamepad.current = gamepad;
        }

        public static void RemoveDevice(InputDevice device)
        {
            device.added = false;
            if (Gamepad.current == device) Gamepad.current = null;
        }

        internal static void RunUpdate() => onAfterUpdate?.Invoke();

        internal static void Reset()
        {
            Gamepad.current = null;
            onAfterUpdate = null;
            EnhancedTouch.Touch.activeTouches.Clear();
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        private Users.InputUser _user;

        /// <summary>
        /// Reading user here makes and keeps a fresh user with no device whenever none is valid;
        /// Unity's PlayerInput gets its user paired when the component is enabled.
        /// </summary>
        public Users.InputUser user => _user.valid ? _user : (_user = Users.InputUser.PerformPairingWithDevice(null));
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control : InputControl<Vector2> { }

    public class ButtonControl : InputControl<float>
    {
        public bool isPressed => value >= 0.5f;
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public enum MouseButton
    {
        Left
    }

    public struct MouseState
    {
        public Vector2 position;
        public Vector2 delta;
        public ushort buttons;

        public MouseState WithButton(MouseButton button, bool state = true)
        {
            int bit = 1 << (int)button;
            buttons = (ushort)(state ? buttons | bit : buttons & ~bit);
            return this;
        }
    }

    public static class InputState
    {
        public static void Change<TValue>(InputControl<TValue> control, TValue value) where TValue : struct => control.value = value;

        public static void Change(InputDevice device, MouseState state)
        {
            var mouse = (Mouse)device;
            mouse.position.value = state.position;
            mouse.delta.value = state.delta;
            mouse.leftButton.value = (state.buttons & (1 << (int)MouseButton.Left)) != 0 ? 1f : 0f;
        }
    }
}

namespace UnityEngine.InputSystem.Users
{
    public struct InputUser
    {
        private static int lastId;
        private static readonly Dictionary<int, List<InputDevice>> paired = new Dictionary<int, List<InputDevice>>();

        private int id;

        public bool valid => id != 0;

        public IReadOnlyList<InputDevice> pairedDevices => valid ? paired[id] : Array.Empty<InputDevice>();

        /// <summary>Pairs the device with the user; an invalid user is made anew first.</summary>
        public static InputUser PerformPairingWithDevice(InputDevice device, InputUser user = default)
        {
            if (!user.valid)
            {
                user.id = ++lastId;
                paired[user.id] = new List<InputDevice>();
            }
            // Here a null device only makes or returns the user, whereas Unity throws
            // ArgumentNullException for a null device.
            if (device != null && !paired[user.id].Contains(device)) paired[user.id].Add(device);
            return user;
        }
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    /// <summary>
    /// Here activeTouches can be read without enabling enhanced touch support, while Unity throws
    /// until that support is enabled; it is also a list that scene code adds to.
    /// </summary>
    public class Touch
    {
        /// <summary>The touches now on the screen, first touch first; scene code fills it.</summary>
        public static List<Touch> activeTouches { get; } = new List<Touch>();

        public Vector2 screenPosition { get; }

        public Touch(Vector2 screenPosition) { this.screenPosition = screenPosition; }
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>The UI input module of the package; nothing of it is called, only its namespace is named.</summary>
    public class InputSystemUIInputModule : EventSystems.UIBehaviour { }
}
