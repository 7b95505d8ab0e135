// Stand-in for the Unity Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput): virtual buttons and axes, the touch rig, buttons and joystick.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class Button { public bool held, down, up; }
        static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CrossPlatformInputManager()
        {
            // Down and up hold for the frame they happen in.
            Host.FrameEnded += () => { foreach (var b in buttons.Values) b.down = b.up = false; };
            Host.WorldReset += () => { buttons.Clear(); axes.Clear(); };
        }

        static Button Get(string name) { if (!buttons.TryGetValue(name, out var b)) buttons[name] = b = new Button(); return b; }

        public static bool GetButton(string name) => buttons.TryGetValue(name, out var b) && b.held;
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out var b) && b.down;
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var b) && b.up;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        // Host side (the test host and the touch controls press virtual input, not the game):
        public static void SetButtonDown(string name) { var b = Get(name); if (!b.held) b.down = true; b.held = true; }
        public static void SetButtonUp(string name) { var b = Get(name); if (b.held) b.up = true; b.held = false; }
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    // The on-screen controls' root.
    public class MobileControlRig : MonoBehaviour { }

    // An on-screen button; Name is the virtual button it presses.
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;
    }

    // A touch stick: dragging moves it from where the touch went down (up to MovementRange) and sets the axes to the offset / MovementRange.
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public int MovementRange = 100;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";
        public bool IsHidden { get; private set; }
        Vector3 start;

        void OnEnable() => start = transform.position;

        public void Hide(bool hide) => IsHidden = hide;

        public void OnPointerDown(PointerEventData data) => start = transform.position;

        public void OnDrag(PointerEventData data)
        {
            var offset = Vector3.ClampMagnitude(new Vector3(data.position.x - start.x, data.position.y - start.y, 0f), MovementRange);
            transform.position = start + offset;
            CrossPlatformInputManager.SetAxis(horizontalAxisName, offset.x / MovementRange);
            CrossPlatformInputManager.SetAxis(verticalAxisName, offset.y / MovementRange);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.position = start;
            CrossPlatformInputManager.SetAxis(horizontalAxisName, 0f);
            CrossPlatformInputManager.SetAxis(verticalAxisName, 0f);
        }
    }
}
