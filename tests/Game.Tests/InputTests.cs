/*
 * Holds the helpers the system tests share and tests the player input layer fed by cross-platform
 * touch input. SysKit builds objects the way the editor would. SysTest fails a test if the host
 * logged errors from messages or coroutines. InputTests builds a player whose input spawns the
 * mobile-controls prefab, then sets virtual buttons and axes, steps frames and reads PlayerInput's
 * per-frame button states and the controls' CanvasGroup.
 */
using System;
using System.Linq;
using GameEngine.GameInput;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Touch = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

namespace Game.Tests
{
    /// <summary>Builds scene and prefab objects as the editor would for the systems tests.</summary>
    static class SysKit
    {
        /// <summary>
        /// The same 30 fps step as FlowTests.Frame.
        /// </summary>
        public const float Dt = 1f / 30f;

        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            // Passing false to SetParent keeps the new object's local values rather than its world
            // position.
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        // Sets a serialized field, private ones included.
        public static T With<T>(this T o, string field, object value) => TestWorld.Set(o, field, value);
    }

    /// <summary>A world test that also fails when a message or coroutine threw (the engine only logs those).</summary>
    public abstract class SysTest : WorldTest
    {
        /// <summary>
        /// Errors are copied before base.Dispose, so the check does not depend on teardown. They
        /// are asserted after it, so the world is torn down even when the assert fails.
        /// </summary>
        public override void Dispose()
        {
            var errors = Host.Errors.ToList();
            base.Dispose();
            Assert.Empty(errors);
        }
    }

    public class InputTests : SysTest
    {
        PlayerInput Input => PlayerInput.Instance;
        /// <summary>
        /// The CanvasGroup on the spawned controls rig, set by BuildPlayer; its alpha, interactable
        /// and blocksRaycasts show whether the touch controls are visible.
        /// </summary>
        CanvasGroup _controls;

        // A player character, and the touch-controls prefab (a fire button and a floating stick) its input spawns.
        void BuildPlayer()
        {
            // The prefab is registered before the scene is built, so the player's input can load
            // it from that resource path.
            Host.RegisterResource("UI/MobileControls", Host.MakePrefab(() =>
            {
                var rig = SysKit.Make<MobileControlRig>("MobileControls");
                rig.gameObject.AddComponent<CanvasGroup>();
                SysKit.Make<ButtonHandler>("Fire", rig.transform).Name = "Fire1";
                var stick = SysKit.Make<Joystick>("Stick", rig.transform);
                SysKit.Make<JoystickZone>("StickZone", rig.transform).With("_joystic", stick);
                return rig.gameObject;
            }));
            Host.BuildScene(() => SysKit.Make<Character>("Player").CharacterType = Character.CharacterTypes.Player);
            // One step lets the input spawn the controls before the rig is looked up.
            Host.Step(SysKit.Dt);
            _controls = UnityEngine.Object.FindObjectOfType<MobileControlRig>().GetComponent<CanvasGroup>();
        }

        [Fact]
        public void PlayerFrameReadsButtonsAndAxes()
        {
            BuildPlayer();
            Touch.SetButtonDown("Jump");
            Touch.SetButtonDown("Dash");
            Touch.SetAxis("Horizontal", -0.5f);
            Host.Step(SysKit.Dt);
            // After one frame, Jump reports Down and On, and the assert shows Swim and Fly also
            // picking up the pressed buttons.
            Assert.True(Input.Jump.Down && Input.Jump.On && Input.Swim.Press && Input.Fly.Down);
            Assert.Equal(-0.5f, Input.Horizontal.Value);

            // On the second held frame, Down is cleared and Press stays true.
            Host.Step(SysKit.Dt);
            Assert.False(Input.Jump.Down);
            Assert.True(Input.Jump.Press);

            Touch.SetButtonUp("Jump");
            Host.Step(SysKit.Dt);
            Assert.True(Input.Jump.Up && Input.Jump.Off);
        }

        [Fact]
        public void LockingClearsInputAndHidesTouchControls_UnlockingShowsThem()
        {
            BuildPlayer();
            Touch.SetButtonDown("Fire1");
            Touch.SetAxis("Horizontal", 1f);
            Host.Step(SysKit.Dt);
            Assert.True(Input.RangedAttack.On);

            // Locking without an argument clears the states at once but leaves the controls
            // visible (alpha 1).
            Input.LockInput();
            Assert.False(Input.RangedAttack.On);
            Assert.False(Input.Horizontal.ReceivingInput);
            Assert.Equal(1f, _controls.alpha);

            // Locking with true also hides the controls, and the held Fire1 still reads as off
            // after a step.
            Input.LockInput(true);
            Host.Step(SysKit.Dt);
            Assert.False(Input.RangedAttack.On);
            Assert.Equal(0f, _controls.alpha);
            Assert.False(_controls.interactable || _controls.blocksRaycasts);

            // Unlocking shows the controls again at once; the still-held Fire1 reads as Press on
            // the next frame.
            Input.UnlockInput();
            Assert.Equal(1f, _controls.alpha);
            Assert.True(_controls.interactable && _controls.blocksRaycasts);
            Host.Step(SysKit.Dt);
            Assert.True(Input.RangedAttack.Press);
        }

        [Fact]
        public void HidingAFireButtonClearsIt()
        {
            BuildPlayer();
            Touch.SetButtonDown("Fire1");
            Host.Step(SysKit.Dt);
            var button = _controls.GetComponentInChildren<ButtonHandler>(true).gameObject;

            // Hiding the button deactivates it and clears RangedAttack, which Fire1 feeds.
            Input.SetButtonActive("Fire1", false);
            Assert.False(button.activeSelf);
            Assert.False(Input.RangedAttack.On);

            Input.SetButtonActive("Fire1", true);
            Assert.True(button.activeSelf);
        }

        [Fact]
        public void FloatingJoystickFollowsTheTouch()
        {
            BuildPlayer();
            Host.Step(SysKit.Dt);
            var zone = _controls.GetComponentInChildren<JoystickZone>();
            var stick = _controls.GetComponentInChildren<Joystick>();
            // The stick is hidden until a touch lands in its zone.
            Assert.True(stick.IsHidden);

            zone.OnPointerDown(new PointerEventData(null) { position = new Vector2(300, 200) });
            Assert.Equal(new Vector3(300, 200, 0), stick.transform.position);
            Assert.False(stick.IsHidden);
            // Dragging 50 px right of the touch point reads as 0.5 on the horizontal axis.
            zone.OnDrag(new PointerEventData(null) { position = new Vector2(350, 200) });
            Host.Step(SysKit.Dt);
            Assert.Equal(0.5f, Input.Horizontal.Value, 3);

            // Lifting the touch hides the stick and zeroes the axis.
            zone.OnPointerUp(new PointerEventData(null) { position = new Vector2(350, 200) });
            Host.Step(SysKit.Dt);
            Assert.True(stick.IsHidden);
            Assert.Equal(0f, Input.Horizontal.Value);
        }
    }
}
