/*
 * Tests the game's animation components (sprite frames, fades, tweens, movers, button effects,
 * per-character text tweens and animator state behaviours). Each test places them in a scene,
 * advances the host clock in fixed frames and compares sprites, colors, transforms and offsets
 * with hand-worked values. MediaKit supplies the shared pieces: the frame step, field setting in
 * place of the inspector, a linear curve and tolerant comparisons. Because Run advances in steps
 * of Dt, the times checked are whole multiples of 1/16 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Misc;
using CharTween;
using Spine.Unity;
using TMPro;
using TMPTweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static Game.Tests.MediaKit;

namespace Game.Tests
{
    // What a scene's inspector would hold, set by field name (private serialized fields included).
    static class MediaKit
    {
        public const float Dt = 1 / 16f;   // exact in binary, so frame times add up without rounding

        /// <summary>
        /// Passes through TestWorld.Set. Its typed result lets a setting be applied inside an
        /// expression, as in the HideObjectSMB setup.
        /// </summary>
        public static T Set<T>(T o, string field, object value) => TestWorld.Set(o, field, value);

        /// <summary>
        /// Rises linearly from 0 at time 0 to 1 at time 1, so sampling at progress t gives t; a
        /// quarter second into a 0.5 s pass gives 0.5.
        /// </summary>
        public static AnimationCurve Line() => AnimationCurve.Linear(0, 0, 1, 1);

        /// <summary>
        /// Passes when the vectors differ by less than tol in length, which leaves room for
        /// rounding from summing many frame steps.
        /// </summary>
        public static void Near(Vector3 expected, Vector3 actual, float tol = 1e-3f) =>
            Assert.True((expected - actual).magnitude < tol, $"expected {expected}, got {actual}");

        public static void Near(Quaternion expected, Quaternion actual) => Assert.True(expected == actual, $"expected {expected}, got {actual}");

        /// <summary>
        /// Advances the host by the given seconds in steps of Dt.
        /// </summary>
        public static void Run(float seconds) => Host.Run(seconds, Dt);
    }

    public class AnimationTests : WorldTest
    {
        /// <summary>
        /// Builds a coin with four sprites named f0 to f3 at 8 frames a second, started
        /// automatically, and returns the parts so tests can compare sprites by reference.
        /// </summary>
        static (SpriteAnimation anim, SpriteRenderer sr, Sprite[] sprites) FrameAnimation(bool loop)
        {
            var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "f" + i }).ToArray();
            SpriteAnimation anim = null;
            Host.BuildScene(() =>
            {
                var go = new GameObject("Coin");
                go.AddComponent<SpriteRenderer>();
                anim = go.AddComponent<SpriteAnimation>();
                Set(anim, "_sprites", sprites); Set(anim, "_fps", 8); Set(anim, "_autoPlay", true); Set(anim, "_loop", loop);
            });
            return (anim, anim.GetComponent<SpriteRenderer>(), sprites);
        }

        [Fact]
        public void FrameAnimationPlaysItsFramesAndEndsWithItsEvent()
        {
            var (anim, sr, sprites) = FrameAnimation(false);
            int ends = 0;
            anim.OnPlayEnd += () => ends++;
            // Two frames of 1/16 s make 0.125 s, exactly one frame at 8 a second.
            Run(2 * Dt);
            Assert.Same(sprites[1], sr.sprite);               // 8 frames a second
            // 0.3125 s × 8 = 2.5, so frame 2.
            Run(3 * Dt);
            Assert.Same(sprites[2], sr.sprite);
            // 0.9375 s × 8 = 7.5, frame 7, which wraps to 7 mod 4 = 3 with four sprites.
            Run(10 * Dt);
            Assert.Same(sprites[3], sr.sprite);               // frames wrap until the duration
            Assert.Equal(0, ends);
            Run(Dt);
            Assert.Equal(1, ends);                            // the 1 s duration ends it
            // A further second raises no second event, and the renderer is expected back on the
            // first sprite.
            Run(1);
            Assert.Equal(1, ends);
            Assert.Same(sprites[0], sr.sprite);
        }

        [Fact]
        public void LoopingAnimationRunsOnAndPauses()
        {
            var (anim, sr, sprites) = FrameAnimation(true);
            int ends = 0;
            anim.OnPlayEnd += () => ends++;
            // 2.125 s × 8 = 17 frames and 17 mod 4 = 1; a looping animation raises no end event on
            // the way.
            Run(2 + 2 * Dt);
            Assert.Same(sprites[1], sr.sprite);
            Assert.Equal(0, ends);
            anim.Pause();
            // Half a second would be four frames, yet while paused the sprite must not change.
            Run(0.5f);
            Assert.Same(sprites[1], sr.sprite);
            anim.UnPause();
            // At speed 2 one frame of 1/16 s advances 1/16 × 8 × 2 = 1 sprite, from 1 to 2.
            anim.SetSpeed(2);
            Run(Dt);
            Assert.Same(sprites[2], sr.sprite);
        }

        [Theory]
        [InlineData(false, 1f)]
        [InlineData(true, 0.5f)]
        public void SpriteFadeFollowsItsCurve(bool loop, float after)
        {
            SpriteRenderer sr = null;
            Host.BuildScene(() =>
            {
                sr = new GameObject("Glow").AddComponent<SpriteRenderer>();
                var fader = sr.gameObject.AddComponent<SpriteFader>();
                Set(fader, "_alphaCurve", Line()); Set(fader, "_duration", 1f); Set(fader, "_loop", loop);
            });
            // With a linear curve over 1 s, alpha equals the elapsed time: 0.5 here.
            Run(0.5f);
            Assert.Equal(0.5f, sr.color.a, 4);
            // At 1.5 s a held fade stays at 1, while a looping one is 0.5 s into its second pass.
            Run(1);
            Assert.Equal(after, sr.color.a, 4);               // the end holds, or the fade starts over
        }

        [Fact]
        public void TweenStepsAddUpFromWhereTheLastEnded()
        {
            // After a fixed 0.25 s delay, this step moves one unit up and fades to 0 over 0.5 s;
            // the turn step then adds (1, 1, 0) to the scale and 90° about z.
            var move = ScriptableObject.CreateInstance<SpriteTweenSettings>();
            (move.TweenPosition, move.PositionCurve, move.PositionTarget) = (true, Line(), Vector3.up);
            (move.TweenAlpha, move.AlphaCurve, move.AlphaTarget) = (true, Line(), 0f);
            (move.DelayMin, move.DelayMax, move.Duration) = (0.25f, 0.25f, 0.5f);
            var turn = ScriptableObject.CreateInstance<SpriteTweenSettings>();
            (turn.TweenScale, turn.ScaleCurve, turn.ScaleTarget) = (true, Line(), new Vector3(1, 1, 0));
            (turn.TweenRotation, turn.RotationCurve, turn.RotationTarget) = (true, Line(), new Vector3(0, 0, 90));
            turn.Duration = 0.5f;
            // The parent is offset and rotated to show that tweens work in local values;
            // SetParent(parent, false) starts the sprite at zero local position, identity rotation
            // and unit scale.
            var parent = new GameObject("Rock").transform;
            parent.position = new Vector3(5, 0, 0);
            parent.rotation = Quaternion.Euler(0, 0, 30);
            var sr = new GameObject("Sprite").AddComponent<SpriteRenderer>();
            sr.transform.SetParent(parent, false);
            var anim = sr.gameObject.AddComponent<SpriteTweenAnimation>();
            Set(anim, "_tweens", new[] { move, turn }); Set(anim, "_delayScale", 1f); Set(anim, "_durationScale", 1f); Set(anim, "_loop", true);
            var bare = new GameObject("Bare").AddComponent<SpriteTweenAnimation>();  // no sprite to fade
            Set(bare, "_tweens", new[] { move }); Set(bare, "_delayScale", 1f); Set(bare, "_durationScale", 1f);

            anim.Play();
            bare.Play();
            Run(3 * Dt);
            bare.gameObject.SetActive(false);                 // drops its run; Play starts a new one
            bare.gameObject.SetActive(true);
            bare.Play();
            Assert.Equal(Vector3.zero, sr.transform.localPosition);    // still in the delay
            Run(0.5f);
            Near(Vector3.up, sr.transform.localPosition);
            Assert.Equal(0f, sr.color.a, 4);
            Run(1);                                           // then the turn
            // Scale began at one, so adding (1, 1, 0) gives (2, 2, 1); targets are offsets from
            // where the previous step ended.
            Near(new Vector3(2, 2, 1), sr.transform.localScale);
            Near(Quaternion.Euler(0, 0, 90), sr.transform.localRotation);
            Near(Vector3.up, bare.transform.localPosition);

            anim.Pause();                                     // the next pass has begun to move
            var held = sr.transform.localPosition;
            // The second pass moving from y = 1 toward 2 puts the held position above 1.1.
            Assert.True(held.y > 1.1f);
            Run(1);
            // While paused nothing advances, so a whole second leaves the position where it was
            // held.
            Near(held, sr.transform.localPosition);
            anim.Play();
            Run(1);
            // The second pass grows each value by one more step: position y from 1 to 2, scale
            // from 2 to 3 in x and y with z kept at 1, rotation from 90° to 180°.
            Near(new Vector3(0, 2, 0), sr.transform.localPosition);
            Near(new Vector3(3, 3, 1), sr.transform.localScale);
            Near(Quaternion.Euler(0, 0, 180), sr.transform.localRotation);
        }

        [Fact]
        public void WeaponAnimatorSetsTheFlagsOfTheWeaponsState()
        {
            // The flags start the other way round, so the test sees UpdateAnimator change both.
            var animator = new GameObject("Gun").AddComponent<Animator>();
            animator.SetBool("Idle", true);
            animator.SetBool("Use", false);
            var weapon = animator.gameObject.AddComponent<WeaponAnimator>();
            (weapon.Animators, weapon.IdleAnimationParameter, weapon.UseAnimationParameter) = (new List<Animator> { animator }, "Idle", "Use");
            weapon.InitializeAnimatorParameters();
            weapon.UpdateAnimator(Weapon.WeaponStates.WeaponUse);
            Assert.Equal((false, true), (animator.GetBool("Idle"), animator.GetBool("Use")));
        }

        [Fact]
        public void MeteorsSwingAroundTheirAnchor()
        {
            Transform rock = null;
            Host.BuildScene(() =>
            {
                var meteor = new GameObject("Meteors").AddComponent<MeteorIdle>();
                (meteor.MoveSpeed, meteor.MoveDistance, meteor.Easing) = (2, new Vector2(2, 1), Line());
                rock = new GameObject("Rock").AddComponent<SpriteRenderer>().transform;
                rock.SetParent(meteor.transform, false);
                // Set after parenting, so the rock's world position is (10, 5, 0) whatever the
                // meteor's placement, and offsets below are measured from there.
                rock.position = new Vector3(10, 5, 0);
            });
            var sides = new List<int>();
            for (int i = 0; i < 100; i++)
            {
                Run(Dt);
                var off = rock.position - new Vector3(10, 5, 0);
                // MoveDistance is (2, 1); the bounds allow 0.2 beyond it.
                Assert.True(Math.Abs(off.x) <= 2.2f && Math.Abs(off.y) <= 1.2f, $"off {off}");
                // A side is recorded only when the offset is at least 0.5 from the centre and its
                // sign differs from the last recorded one, so jitter near the anchor does not
                // count as a flip.
                if (Math.Abs(off.y) >= 0.5f && (sides.Count == 0 || sides[^1] != Math.Sign(off.y))) sides.Add(Math.Sign(off.y));
            }
            // Three recorded sides mean at least two flips within 100 frames, 6.25 s.
            Assert.True(sides.Count >= 3, "the vertical direction flips each leg");
        }

        [Fact]
        public void MoversFollowTheirPaths()
        {
            Transform ship = null;
            MoveObject bolt = null;
            Host.BuildScene(() =>
            {
                var mover = new GameObject("Mover").AddComponent<TweenTransformMover>();
                mover.transform.position = new Vector3(1, 1, 0);
                ship = new GameObject("Ship").transform;
                ship.position = new Vector3(1, 1, 0);
                (mover.MovingTransform, mover.TargetPoint) = (ship, new GameObject("Target").transform);
                mover.TargetPoint.position = new Vector3(5, 1, 0);
                // The curve peaks at 1 halfway and returns to 0, so the ship reaches the target at
                // 0.5 s, is back at its start at 1 s and at the target again at 1.5 s.
                mover.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
                bolt = new GameObject("Bolt").AddComponent<MoveObject>();
                Set(bolt, "_speed", 40f); Set(bolt, "_maxDistance", 1.5f);
            });
            // At 4 units a second a quarter second carries the bolt one unit to x = 1.
            Run(0.25f);
            Near(new Vector3(1, 0, 0), bolt.transform.position);   // 40 / 10 units a second
            Run(0.25f);
            Near(new Vector3(5, 1, 0), ship.position);
            Run(0.5f);
            Near(new Vector3(1, 1, 0), ship.position);
            Run(0.5f);
            Near(new Vector3(5, 1, 0), ship.position);               // loops
            // At 4 units a second the 1.5 limit is passed at 0.375 s, long before this check at
            // 1.5 s.
            Assert.True(bolt == null, "the bolt despawns past its distance");
        }

        [Fact]
        public void ButtonEffectsPlayOnInteractableButtons()
        {
            Button scaled = null, turned = null, shiny = null;
            ShineEffector onButton = null, loose = null;
            Host.BuildScene(() =>
            {
                scaled = new GameObject("Play").AddComponent<Button>();
                var scale = scaled.gameObject.AddComponent<UIButtonScaleEffect>();
                Set(scale, "_curve", Line()); Set(scale, "_scaleTo", new Vector3(2, 2, 2));
                turned = new GameObject("Shop").AddComponent<Button>();
                var rotate = turned.gameObject.AddComponent<UIButtonRotateEffect>();
                Set(rotate, "_curve", Line()); Set(rotate, "_rotateTo", new Vector3(0, 0, 90));
                var panel = new GameObject("Panel");
                var shine = panel.AddComponent<UIButtonShineEffect>();
                // No effectors are assigned, yet both effectors under the panel, one on a button
                // and one loose, are expected to move.
                Set(shine, "curve", Line()); Set(shine, "effectors", new ShineEffector[0]);
                shiny = new GameObject("Bonus").AddComponent<Button>();
                shiny.transform.SetParent(panel.transform, false);
                onButton = new GameObject("Shine").AddComponent<ShineEffector>();
                onButton.transform.SetParent(shiny.transform, false);
                loose = new GameObject("Glint").AddComponent<ShineEffector>();
                loose.transform.SetParent(panel.transform, false);
                // The shine effect's fields have no underscore while the other two use _delayMin,
                // _delayMax and _duration; each gets a 0.25 s delay and a 0.5 s pass.
                foreach (var e in new MonoBehaviour[] { scale, rotate, shine })
                    foreach (var (f, v) in new[] { ("delayMin", 0.25f), ("delayMax", 0.25f), ("duration", 0.5f) })
                        Set(e, e is UIButtonShineEffect ? f : "_" + f, v);
            });
            Run(0.8f);                                        // the delay and one pass
            Near(new Vector3(2, 2, 2), scaled.transform.localScale);
            Near(Quaternion.Euler(0, 0, 90), turned.transform.rotation);
            Assert.Equal(1f, onButton.YOffset, 4);
            Assert.Equal(1f, loose.YOffset, 4);

            // Disabling all three buttons leaves the effector on a button at exactly -1, while the
            // loose one, under no button, still reaches 1.
            scaled.interactable = turned.interactable = shiny.interactable = false;
            Run(0.8f);                                        // the next pass holds the rest pose
            Near(Vector3.one, scaled.transform.localScale);
            Near(Quaternion.identity, turned.transform.rotation);
            Assert.Equal(-1f, onButton.YOffset);
            Assert.Equal(1f, loose.YOffset, 4);
        }

        [Fact]
        public void FlickersTintAndFadeAndEnd()
        {
            var sr = new GameObject("Hero").AddComponent<SpriteRenderer>();
            var ghost = new GameObject("Ghost").AddComponent<SpriteRenderer>();
            // Two flicks in one second make each 0.5 s: half red at 0.25 s, white at 0.5 s, half
            // red again at 0.75 s.
            var red = DOTweenHelper.MakeSpriteRedFlicker(sr, 2, 1);
            var fade = DOTweenHelper.MakeSpriteTransparentFlicker(ghost, 2, 1);
            // A null renderer gives no tween rather than an exception.
            Assert.Null(DOTweenHelper.MakeSpriteRedFlicker(null, 2, 1));
            Run(0.25f);
            Assert.Equal(DOTweenHelper.HalfRed, sr.color);
            // The transparent flicker is fully faded in the middle of a flick.
            Assert.Equal(0f, ghost.color.a, 4);
            Run(0.25f);
            Assert.Equal(Color.white, sr.color);
            Run(0.25f);
            Assert.Equal(DOTweenHelper.HalfRed, sr.color);    // the second flick
            // One frame past 1 s, so both tweens have completed and report inactive.
            Run(0.25f + Dt);
            Assert.Equal(Color.white, ghost.color);
            Assert.False(red.IsActive());
            Assert.False(fade.IsActive());
        }

        [Fact]
        public void TextCharactersTweenOneAfterAnother()
        {
            var set = ScriptableObject.CreateInstance<TMPTweenSet>();
            // Characters move along x by the linear curve, so a finished one sits at offset (1, 0,
            // 0).
            set.MoveCurve.X = Line();
            (set.CharInterval, set.ResetOnStart) = (0.5f, true);
            TMP_Text text = null;
            Host.BuildScene(() =>
            {
                text = new GameObject("Title").AddComponent<TextMeshProUGUI>();
                text.transform.position = new Vector3(100, 50, 0);
                // The bold tags are markup, so the tweener sees three characters, G, o and !, at
                // indices 0 to 2.
                text.text = "<b>Go!</b>";
                var anim = text.gameObject.AddComponent<TMPAnim>();
                (anim.Text, anim.TweenSet, anim.LoopsCount) = (text, set, 1);
            });
            var chars = text.GetCharTweener();
            Assert.Equal(0f, chars.GetAlpha(2));              // hidden until the next frame
            Run(0.25f);
            Assert.Equal(1f, chars.GetAlpha(2));
            // The first character started 0.5 s before the second, so at 0.25 s it is expected to
            // lead by more than 0.1.
            Assert.True(chars.GetPositionOffset(0).x > chars.GetPositionOffset(1).x + 0.1f);
            // By 2.5 s every character, the last starting 1 s after the first, is expected at the
            // end of its move.
            Run(2.25f);
            for (int i = 0; i < 3; i++) Near(Vector3.right, chars.GetPositionOffset(i));
        }

        [Fact]
        public void CharacterFadeAndMoveRunPerCharacter()
        {
            TMP_Text text = null;
            Host.BuildScene(() =>
            {
                text = new GameObject("Label").AddComponent<TextMeshProUGUI>();
                text.text = "abc";
                var fade = text.gameObject.AddComponent<TMPAnim_CharFade>();
                (fade.Text, fade.Interval, fade.Duration, fade.ActivateOnInit) = (text, 0.5f, 0.5f, true);
                var move = text.gameObject.AddComponent<TMPAnim_CharMove>();
                (move.Text, move.Duration, move.MoveOffset, move.MoveCurve, move.LoopsCount, move.ActivateOnInit) = (text, 0.5f, new Vector3(0, 2, 0), Line(), 1, true);
            });
            var chars = text.GetCharTweener();
            // Fades start 0.5 s apart and last 0.5 s, so at 0.5 s character 0 is fully faded while
            // character 1 is only starting; the move has no interval, so all three end their 0.5 s
            // move together.
            Run(0.5f);
            Assert.Equal(0f, chars.GetAlpha(0), 4);
            Assert.Equal(1f, chars.GetAlpha(1), 4);
            for (int i = 0; i < 3; i++) Near(new Vector3(0, 2, 0), chars.GetPositionOffset(i));
            // Character 2 starts fading at 1 s and is gone by 1.5 s.
            Run(1);
            Assert.Equal(0f, chars.GetAlpha(2), 4);
        }

        [Fact]
        public void AcidWidthScalesItsBubbles()
        {
            // The prefab is built by a callback and then instantiated; the width is expected to
            // reach the child particle system's shape, with 5 giving 3.6 in x.
            var prefab = Host.MakePrefab(() =>
            {
                var go = new GameObject("Acid");
                Set(go.AddComponent<AcidBubbles>(), "_width", 5);
                var bubbles = new GameObject("Bubbles");
                bubbles.transform.SetParent(go.transform, false);
                bubbles.AddComponent<ParticleSystem>();
                return go;
            });
            var acid = UnityEngine.Object.Instantiate(prefab);
            Assert.Equal(3.6f, acid.GetComponentInChildren<ParticleSystem>().shape.scale.x, 4);
        }

        [Fact]
        public void StateShowsAndHidesItsObject()
        {
            Animator animator = null;
            GameObject shield = null;
            Host.BuildScene(() =>
            {
                animator = new GameObject("Boss").AddComponent<Animator>();
                shield = new GameObject("Shield");
                Set(animator.gameObject.AddComponent<AnimatorObjectsContainer>(), "_objects", new[] { shield });
            });
            // Helmet is not among the container's objects, so these calls are expected to run
            // without throwing or touching the shield.
            var missing = Set(ScriptableObject.CreateInstance<HideObjectSMB>(), "_objectKey", "Helmet");
            var smb = Set(ScriptableObject.CreateInstance<HideObjectSMB>(), "_objectKey", "Shield");
            // Visibility is 0 at the start and end of the state and 1 from 20% to 80% of it, so
            // normalized time 0.5 shows the shield.
            Set(smb, "_visibilityCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(0.8f, 1), new Keyframe(1, 0)));

            missing.OnStateEnter(animator, default, 0);
            missing.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
            // Default state info has normalized time 0, where the curve is 0, so the shield is
            // expected hidden.
            smb.OnStateEnter(animator, default, 0);
            Assert.False(shield.activeSelf);
            smb.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
            Assert.True(shield.activeSelf);
            // Exit hides the shield even though the last update showed it.
            smb.OnStateExit(animator, default, 0);
            Assert.False(shield.activeSelf);
        }

        [Fact]
        public void StanceStatePlaysTheStanceClip()
        {
            var animator = new GameObject("Hero").AddComponent<Animator>();
            var skeleton = new GameObject("Skeleton").AddComponent<SkeletonAnimation>();
            // The skeleton is a child of the animator's object, where the behaviour is expected to
            // find it.
            skeleton.transform.SetParent(animator.transform, false);
            var stance = ScriptableObject.CreateInstance<SpineStanceAnimationBehavior>();
            (stance.stanceAnimationClips, stance.timeScale, stance.loop, stance.layer) = (new[] { "idle", "aim" }, 2f, true, 1);

            // The Stance integer indexes stanceAnimationClips (1 picks aim, 0 picks idle) on track
            // 1, given by layer, with timeScale and loop copied to the track entry.
            animator.SetInteger("Stance", 1);
            stance.OnStateEnter(animator, default, 0);
            var entry = skeleton.AnimationState.GetCurrent(1);
            Assert.Equal(("aim", 2f, true), (entry.Animation.Name, entry.TimeScale, entry.Loop));
            animator.SetInteger("Stance", 0);
            stance.OnStateEnter(animator, default, 0);
            Assert.Equal("idle", skeleton.AnimationState.GetCurrent(1).Animation.Name);
        }
    }
}
