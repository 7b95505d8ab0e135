/*
 * Checks the camera rig and other view-related player behaviour in built levels. Rig builds a
 * controller with a Cinemachine virtual camera, a brain whose transform is read as the view, a
 * transparent cover sprite and a level shape, and makes the player the camera target. The rig
 * tests move the player or call the controller, step the host by Dt, and read the view or the
 * cover. The last two tests need no rig: they check the follow target's offsets, and the input
 * hold during the player's entrance and a tutorial pan.
 */
using Cinemachine;
using GameEngine.GameInput;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game.Tests.PlayKit;

namespace Game.Tests
{
    public class CameraTests : WorldTest
    {
        CinemachineVirtualCamera _vcam;
        CameraController _camera;
        Transform _view;
        /// <summary>
        /// Its alpha is the fade level the cover test reads.
        /// </summary>
        SpriteRenderer _cover;

        // The level's camera rig: controller with a confined virtual camera, the brain's view, the cover and the level shape.
        void Rig(Character player)
        {
            _vcam = new GameObject("VCam").AddComponent<CinemachineVirtualCamera>();
            _vcam.gameObject.AddComponent<CinemachineConfiner>().enabled = false;
            _camera = new GameObject("Camera").AddComponent<CameraController>();
            _camera.Set("vCam", _vcam).Set("_carpet", _cover = new GameObject("Cover").AddComponent<SpriteRenderer>());
            // Starts fully transparent, so fades are measured from 0.
            _cover.color = new Color(0, 0, 0, 0);
            _view = (_camera.CameraBrain = new GameObject("Main").AddComponent<CinemachineBrain>()).transform;
            var shape = new GameObject("Shape");
            shape.transform.position = new Vector3(5, 0);
            // A 20 by 10 box centred at (5, 0) spans x -5 to 15 and y -5 to 5.
            shape.AddComponent<BoxCollider2D>().size = new Vector2(20, 10);
            shape.AddComponent<CompositeCollider2D>();
            shape.AddComponent<CameraBounds>();
            player.gameObject.AddComponent<CameraTarget>();
        }

        [Fact]
        public void TheCameraFollowsThePlayerInsideTheLevelAndStopsOnDeath()
        {
            var player = Level(Rig, game: false);
            player.transform.position = new Vector3(10, 2);
            Host.Step(Dt);
            Assert.Equal(new Vector3(10, 2), _view.position);
            player.transform.position = new Vector3(30, -20);
            Host.Step(Dt);
            // A player at (30, -20), outside the shape, leaves the view clamped at the corner (15,
            // -5).
            Assert.Equal(new Vector3(15, -5), _view.position);
            player.transform.position = new Vector3(2, 1);
            Host.Step(Dt);
            player.GetComponent<Health>().TakeDamage(Hit(type: DamageType.Kill), null, Vector3.zero);
            Host.Run(0.5f, Dt);
            // Half a second after a kill the player has risen above y 4, while the view stays at
            // (2, 1), where it was at the death.
            Assert.Equal((new Vector3(2, 1), true), (_view.position, player.transform.position.y > 4));
        }

        [Fact]
        public void TheCoverFadesInOnceAndOutAfterItsDelay()
        {
            Level(Rig, game: false);
            _camera.SetCarpet(true);
            Host.Run(1.5f, Dt);
            // Fading in, alpha is 0.45 after 1.5 s.
            Assert.Equal(0.45f, _cover.color.a, 3);
            _camera.SetCarpet(true);
            Host.Run(1.5f, Dt);
            // The second SetCarpet(true) does not restart the fade, which reaches 0.6 after 3 s in
            // all.
            Assert.Equal(0.6f, _cover.color.a, 3);
            _camera.SetCarpet(false, 1f);
            Host.Run(1.5f, Dt);
            // With a 1 s delay, alpha is 0.15 after 1.5 s and reaches 0 by 2 s.
            Assert.Equal(0.15f, _cover.color.a, 3);
            Host.Run(0.5f, Dt);
            Assert.Equal(0f, _cover.color.a, 3);
        }

        [Fact]
        public void LandingShakesAddUpOffsetTheCameraAndFade()
        {
            Level(Rig, game: false);
            var caller = new GameObject("Landing").AddComponent<CameraShakeCaller>();
            caller.Shake = _vcam.gameObject.AddComponent<CameraShake>();
            caller.Landing = new CamShakeArgs { Velocity = new Vector3(1, 2), Duration = 1 };
            // Two calls stack: each adds its Velocity of (1, 2).
            caller.ShakeFromLanding();
            caller.ShakeFromLanding();
            Host.Run(0.5f, Dt);
            var offset = _view.position;
            Assert.Equal(new Vector3(2, 4), caller.Shake.ShakeVelocity); // both at their peak
            // The offset is not zero and stays within the summed velocity on each axis.
            Assert.True(offset != Vector3.zero && Mathf.Abs(offset.x) <= 2 && Mathf.Abs(offset.y) <= 4);
            Host.Run(0.625f, Dt);
            // With a Duration of 1, both the shake velocity and the offset are zero by 1.125 s.
            Assert.Equal((Vector3.zero, Vector3.zero), (caller.Shake.ShakeVelocity, _view.position));
        }

        [Fact]
        public void TheFollowTargetLeadsWithSpeedAndLooksWhereHeldAfterADelay()
        {
            Transform target = null;
            var player = Level(p =>
            {
                var follow = p.gameObject.AddComponent<PlayerCharacter>();
                (follow.Controller, follow.Movement) = (p.GetComponent<CorgiController>(), p.gameObject.AddComponent<CharacterHorizontalMovement>());
                (follow.cameraFollowTarget = target = new GameObject("Follow").transform).SetParent(p.transform, false);
                (follow.cameraHorizontalFacingOffset, follow.cameraHorizontalSpeedOffset, follow.cameraVerticalInputOffset, follow.verticalCameraOffsetDelay) = (1, 0.5f, 2, 0.5f);
                // Moving left at speed 4 gives x = -(1 + 0.5 × 4) = -3 from the facing and speed
                // offsets.
                follow.spriteOriginallyFacesLeft = true;
            }, game: false);
            player.GetComponent<CorgiController>().SetForce(new Vector2(-4, 0));
            CrossPlatformInputManager.SetAxis("Vertical", -1);
            Host.Run(0.375f, Dt);
            // At 0.375 s the held down input has not yet reached the 0.5 s delay, so y is still 0.
            Assert.Equal(new Vector3(-3, 0), target.localPosition);
            Host.Run(0.375f, Dt);
            // Past the delay, the input of -1 times the offset of 2 gives y = -2.
            Assert.Equal(new Vector3(-3, -2), target.localPosition);
        }

        [Fact]
        public void ThePlayerEntranceAndTheTutorialPanHoldInputForTheirTime()
        {
            IngameTutorial tutorial = null;
            var effect = Host.MakePrefab(() => new GameObject("Portal").AddComponent<SpriteRenderer>().gameObject);
            var player = Level(_ =>
            {
                new GameObject("Entrance").AddComponent<PlayerAppearance>().AppearancePrefab = effect;
                (tutorial = new GameObject("Tutorial").AddComponent<IngameTutorial>()).VCam = new GameObject("Pan").AddComponent<CinemachineVirtualCamera>();
            });
            CrossPlatformInputManager.SetAxis("Horizontal", 1);
            // Each call advances time by Dt before reading the horizontal input the player sees.
            float Held() { Host.Step(Dt); return PlayerInput.Instance.Horizontal.Value; }
            // At the start the player is at (0, 1), the portal effect sits at the origin, the
            // model is hidden and the held input reads 0.
            Assert.Equal((new Vector3(0, 1), Vector3.zero, false, 0f), (player.transform.position,
                Object.FindObjectOfType<SpriteRenderer>().transform.position, player.CharacterModel.activeSelf, Held()));
            Host.Run(2f, Dt);
            // After 2 s the model shows and the player is Normal, but input is still held.
            Assert.Equal((true, CharacterStates.CharacterConditions.Normal, 0f), (player.CharacterModel.activeSelf, player.ConditionState.CurrentState, Held()));
            Host.Run(1.75f, Dt);
            // About 3.75 s in, input passes through.
            Assert.Equal(1f, Held());
            tutorial.ShowTutorial();
            var controls = Object.FindObjectOfType<CanvasGroup>();
            // While the tutorial pans, the controls are hidden, the pan camera is active and input
            // is held.
            Assert.Equal((0f, true, 0f), (controls.alpha, tutorial.VCam.gameObject.activeSelf, Held()));
            Host.Run(3f, Dt);
            // After 3 s the controls, the input and the main camera are back.
            Assert.Equal((1f, false, 1f), (controls.alpha, tutorial.VCam.gameObject.activeSelf, Held()));
        }
    }
}
