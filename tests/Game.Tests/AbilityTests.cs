/*
 * Checks the platformer's abilities by building a small level, setting forces or pressing virtual
 * input buttons, running the host's frames and comparing health and vertical speed. Each test
 * passes Level a callback that places enemies, pads, blocks or water before play, and takes the
 * controller, health and ability components from the object Level returns. Expected values are
 * gathered into tuples so one assertion reports all of them at once.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game.Tests.PlayKit;

namespace Game.Tests
{
    public class AbilityTests : WorldTest
    {
        [Fact]
        public void JumpingOnAnEnemysHeadHurtsItAndBounces()
        {
            Health enemy = null;
            // The enemy sits 1.05 below the player's start, so a fall at 6 lands on its head
            // within the two frames; the hit is expected to cost it health and turn the fall into
            // an upward speed of 8.
            var controller = Level(_ => enemy = Enemy(0, -1.05f), game: false).GetComponent<CorgiController>();
            controller.SetForce(new Vector2(0, -6));
            Host.Run(2 * Dt, Dt);
            Assert.Equal((2, 8f), (enemy.CurrentHealth, controller.Speed.y));
        }

        [Fact]
        public void TheBounceNeedsAFastFallAndATakenHitAndFollowsTheBounciness()
        {
            Health slow = null, proof = null, jelly = null;
            var player = Level(_ =>
            {
                slow = Enemy(10, 0);
                // This enemy ignores jump-on-head damage.
                proof = Enemy(20, 0).Set("IgnoreDamage", DamageSource.JumpOnHead);
                jelly = Enemy(30, 0);
                // A bounciness of 0.5 on the enemy's collider scales the bounce.
                jelly.GetComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D { bounciness = 0.5f };
            }, game: false);
            var controller = player.GetComponent<CorgiController>();
            float Land(Health target, float fall)
            {
                // Each landing starts 1.05 above the target, the same gap as in the first test,
                // with the force reset to the given fall.
                player.transform.position = target.transform.position + new Vector3(0, 1.05f);
                controller.SetForce(new Vector2(0, fall));
                Host.Run(2 * Dt, Dt);
                return controller.Speed.y;
            }
            // A fall of 3 is too slow to bounce and keeps its speed; the immune enemy takes no hit
            // and gives no bounce; the jelly's 0.5 halves the bounce of 8 seen in the first test
            // to 4.
            Assert.Equal((-3f, -6f, 4f), (Land(slow, -3), Land(proof, -6), Land(jelly, -6)));
            // Only the jelly takes a hit, so it alone drops from 3 to 2.
            Assert.Equal((3, 3, 2), (slow.CurrentHealth, proof.CurrentHealth, jelly.CurrentHealth));
        }

        [Fact]
        public void HoldingFireThrowsPooledFireballsAlongTheAimPastThePlayer()
        {
            var player = Level(game: false);
            player.GetComponent<CharacterHardy>().UpAbilityLevel();
            CrossPlatformInputManager.SetButtonDown("Fire1");
            Host.Run(2 * Dt, Dt);
            CrossPlatformInputManager.SetButtonUp("Fire1");
            var fireball = Object.FindObjectOfType<CustomProjectile>();
            Host.Run(1.25f, Dt);
            // After 1.25 s the fireball is expected to rest at x = 3.5 with its collider off.
            Assert.Equal((new Vector3(3.5f, 0), false), (fireball.transform.position, fireball.Collider.enabled));
            Host.Run(1f, Dt);
            // It is deactivated rather than destroyed, since the same instance comes back below.
            Assert.False(fireball.gameObject.activeSelf);
            // The enemy stands at x = 2.5, in the fireball's path; one frame of Fire1 brings back
            // the pooled fireball, and after 0.75 s the enemy ends at 2 while the player keeps 3.
            var enemy = Enemy(2.5f, 0);
            CrossPlatformInputManager.SetButtonDown("Fire1");
            Host.Step(Dt);
            Assert.Same(fireball, Object.FindObjectOfType<CustomProjectile>());
            Host.Run(0.75f, Dt);
            Assert.Equal((3, 2), (player.GetComponent<Health>().CurrentHealth, enemy.CurrentHealth));
        }

        [Fact]
        public void AJumpPadLaunchesAFallingCharacterOnly()
        {
            var player = Level(_ =>
            {
                var pad = Mortal(new GameObject("Pad"), 1);
                pad.transform.position = new Vector3(0, -1.5f);
                // The mask 1 << 9 (512) selects layer 9, where the player is put below, so the pad
                // can detect it.
                pad.gameObject.AddComponent<Jumper>().RaycastLayers = 1 << 9;
                var block = Box("Block", 10, 0, trigger: false); // a solid pad, its top 1 above its pivot
                block.layer = 8;
                block.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
                var solid = Mortal(block, 1).gameObject.AddComponent<Jumper>();
                (solid.RaycastLayers, solid.Height) = (1 << 9, 0.5f);
            }, game: false);
            player.gameObject.layer = 9;
            var controller = player.GetComponent<CorgiController>();
            // With gravity -30, one frame takes 30 × Dt off the speed.
            controller.DefaultParameters.Gravity = -30;
            controller.SetForce(new Vector2(0, 5));
            Host.Step(Dt);
            // A rising player is not launched: only one frame of gravity is taken off its speed of
            // 5.
            Assert.Equal(5 - 30 * Dt, controller.Speed.y, 3);
            player.transform.position = Vector3.zero;
            controller.SetForce(new Vector2(0, -5));
            Host.Step(Dt);
            // A falling player is launched at sqrt(2 × 20 × 30) ≈ 34.64, the speed that reaches a
            // height of 20 under gravity 30, less one frame of gravity.
            Assert.Equal(Mathf.Sqrt(2 * 20 * 30) - 30 * Dt, controller.Speed.y, 3);

            // The mask 1 << 8 (256) lets the player stand on the block's layer 8.
            controller.PlatformMask = 1 << 8;
            player.transform.position = new Vector3(10, 3);
            controller.SetForce(Vector2.zero);
            // Starting 3 above the block with no force, the player falls, lands on it and is
            // expected back above 3 within the second.
            Host.Run(1f, Dt);
            Assert.True(player.transform.position.y > 3); // landed on the solid pad and launched
        }

        [Fact]
        public void WaterStartsAndEndsSwimming()
        {
            var player = Level(_ => Box("Water", 5, 0).AddComponent<Water>(), game: false);
            var swim = player.GetComponent<CharacterSwim>();
            player.transform.position = new Vector3(5, 0);
            // One step registers entering the water before Jump is pressed; in water Jump is
            // expected to give an upward speed of 5.
            Host.Step(Dt);
            CrossPlatformInputManager.SetButtonDown("Jump");
            Host.Step(Dt);
            Assert.Equal((true, 5f), (swim.InWater, player.GetComponent<CorgiController>().Speed.y));
            // Moving back to the origin, outside the box, is expected to end swimming after one
            // step.
            player.transform.position = Vector3.zero;
            Host.Step(Dt);
            Assert.False(swim.InWater);
        }
    }
}
