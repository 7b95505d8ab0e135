/*
 * Exercises the boost manager inside built levels. Each test builds a player level, adds boosters
 * through the manager held by the game controller singleton, and advances the host clock in Dt
 * steps. It then checks the player's Health, the HUD shield image and the animator's Stance value.
 * The last test also restarts the game and loads a second level to follow the saved booster data
 * across both.
 */
using MoreMountains.CorgiEngine;
using UI.Content.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.PlayKit;

namespace Game.Tests
{
    public class BoosterTests : WorldTest
    {
        /// <summary>
        /// Expression-bodied, so it is looked up again on each use and follows whatever manager the
        /// controller holds after a reset or a level load.
        /// </summary>
        static BoostManager Boosts => GameController.Instance.BoostManager;

        [Fact]
        public void InvincibilityShieldsThePlayerHurtsEnemiesAndEndsByItself()
        {
            // The image starts disabled, so seeing it enabled later shows that the tracker
            // switched it on.
            Image shield = null;
            Health enemy = null;
            var health = Level(_ =>
            {
                (shield = new GameObject("Shield").AddComponent<Image>()).enabled = false;
                new GameObject("HUD").AddComponent<ShieldTracker>().Set("_lightnings", new Image[0]).Set("_shield", shield);
                enemy = Enemy(3, 0);
                // With a damager on it, the enemy hurts the player on contact once the
                // invincibility is gone.
                enemy.gameObject.AddComponent<EnemyDamager>().Set("_damage", Hit());
            }).GetComponent<Health>();
            Assert.True(Boosts.AddBooster(BoosterId.Invincibility, 5));
            Host.Step(Dt);
            // Moved beside the player only after the boost has had a step to start, so the contact
            // happens while the player is protected.
            enemy.transform.position = new Vector3(0.5f, 0);
            Host.Run(0.875f, Dt);
            // The player stays at 3 while the enemy drops from 3 to 2, so contact during the
            // effect hurts only the enemy.
            Assert.Equal((true, 3, 2, true), (health.Invincibility, health.CurrentHealth, enemy.CurrentHealth, shield.enabled));
            Host.Run(14.5f, Dt);
            // About 15.4 seconds in, the effect has ended without any call, the shield is hidden,
            // and the enemy still in contact has taken the player from 3 to 2.
            Assert.Equal((false, 2, false), (health.Invincibility, health.CurrentHealth, shield.enabled));
        }

        [Fact]
        public void ASecondInvincibilityAddsItsTimeAndAShortBalanceDoesNothing()
        {
            var health = Level().GetComponent<Health>();
            Boosts.AddBooster(BoosterId.Invincibility, 3);
            Host.Step(Dt);
            // A balance of 3 leaves the player unprotected even after a step.
            Assert.False(health.Invincibility);
            Boosts.AddBooster(BoosterId.Invincibility, 2);
            Host.Run(10f, Dt);
            Boosts.AddBooster(BoosterId.Invincibility, 5);
            // The 5 added here turns the effect on. It is still on 19.5 seconds later and off one
            // second after that.
            Host.Run(19.5f, Dt);
            Assert.True(health.Invincibility);
            Host.Run(1f, Dt);
            Assert.False(health.Invincibility);
        }

        [Fact]
        public void StaminaArmourCapsAtTwoLevelsAndLosesOnePerHit()
        {
            var player = Level();
            var health = player.GetComponent<Health>();
            var fire = Object.FindObjectOfType<UnityStandardAssets.CrossPlatformInput.MobileControlRig>().GetComponentInChildren<UnityStandardAssets.CrossPlatformInput.ButtonHandler>(true).gameObject;
            // Three are added, but the asserts see Stance 2 and need only two hits to strip it, so
            // the armour tops out at two levels.
            for (int i = 0; i < 3; i++) Boosts.AddBooster(BoosterId.Stamina);
            Host.Step(Dt);
            Assert.Equal((true, true, 2), (health.Shield, fire.activeSelf, player.CharacterAnimator.GetInteger("Stance")));
            for (int i = 0; i < 2; i++)
            {
                // Each hit removes one armour level instead of health, so health is still 3 after
                // both.
                health.TakeDamage(Hit(), null, Vector3.zero);
                Host.Run(1f, Dt);
            }
            Assert.Equal((3, false, false, 0), (health.CurrentHealth, health.Shield, fire.activeSelf, player.CharacterAnimator.GetInteger("Stance")));
            // With the armour gone, the next hit goes to health, from 3 to 2.
            health.TakeDamage(Hit(), null, Vector3.zero);
            Assert.Equal(2, health.CurrentHealth);
        }

        [Fact]
        public void OnlyStaminaOutlivesARestartAndActiveBoostersMoveToTheNextLevelsPlayer()
        {
            Level();
            Boosts.AddBooster(BoosterId.Invincibility, 10);
            Boosts.AddBooster(BoosterId.Stamina, 2);
            var saved = Boosts.GetActiveBoostersData();
            // The saved amounts differ from those added: 10 invincibility reads back as 5 and two
            // Stamina as 1, in the order added.
            Assert.Equal((BoosterId.Invincibility, 5, BoosterId.Stamina, 1), (saved[0].BoosterId, saved[0].Amount, saved[1].BoosterId, saved[1].Amount));
            GameController.Instance.ResetGame();
            // After a restart the invincibility entry is gone and only Stamina remains.
            Assert.Equal(BoosterId.Stamina, Assert.Single(Boosts.GetActiveBoostersData()).BoosterId);
            Boosts.AddBooster(BoosterId.Invincibility, 5);

            Character next = null;
            Core.Sound.SoundManager.Instance.Mixer = new UnityEngine.Audio.AudioMixer();
            // The Level2 scene builds a new player, so the checks below look at that character and
            // not the first one.
            Host.RegisterScene("Level2", () => next = Player());
            LevelController.Instance.LoadLevel(2);
            Host.Run(0.25f, Dt);
            // The new player gets the shield, Stance 1 and invincibility, so the active boosters
            // are applied to it.
            Assert.Equal((true, 1, true), (next.GetComponent<Health>().Shield, next.CharacterAnimator.GetInteger("Stance"), next.GetComponent<Health>().Invincibility));
            Assert.Equal(1, Boosts.GetActiveBoostersData()[0].Amount); // carried, not spent again
        }
    }
}
