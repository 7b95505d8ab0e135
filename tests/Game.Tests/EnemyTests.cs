/*
 * Tests enemy behaviour in built scenes: a turret firing pooled shots on a timer, spawners and
 * their limits, a dashing AI that turns toward the player, and a boss area that previews the boss
 * with input locked and opens the exit when the boss dies. Each test wires components through
 * PlayKit and fields, moves the player or time through the host, and asserts the resulting shots,
 * counts, positions, facing and activity.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Misc;
using Cinemachine;
using GameEngine.Events;
using GameEngine.GameInput;
using MoreMountains.CorgiEngine;
using UI.Content.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game.Tests.PlayKit;

namespace Game.Tests
{
    public class EnemyTests : WorldTest
    {
        [Fact]
        public void AFlyingTurretFiresPooledShotsOnItsTimer()
        {
            FlyingTurret turret = null;
            var health = Level(_ =>
            {
                var go = new GameObject("Turret");
                turret = go.AddComponent<FlyingTurret>();
                (turret.Animator, turret.ShootPS) = (go.AddComponent<Animator>(), go.AddComponent<ParticleSystem>());
                turret.ProjectileDist = 5;
                turret.Projectile = Shot(true, false, Fx("Blast", fx => fx.AddComponent<SpriteRenderer>()));
                (turret.ProjectileStart = new GameObject("Start").transform).position = new Vector3(3.5f, 0);
                (turret.ProjectileAim = new GameObject("Aim").transform).position = new Vector3(3, 0);
            }, game: false).GetComponent<Health>();
            int shots = 0;
            turret.OnShoot.AddListener(() => shots++);
            // No shot is fired in the first 1.75 s.
            Host.Run(1.75f, Dt);
            Assert.Equal(0, shots);
            Host.Run(1.25f, Dt);
            var shot = Object.FindObjectOfType<CustomProjectile>();
            // By 3 s one shot has been fired and has hit the player (3 to 2); its collider is off,
            // and the turret's particles and Shoot flag are on.
            Assert.Equal((1, 2, false, true, true), (shots, health.CurrentHealth, shot.Collider.enabled, turret.ShootPS.isPlaying, turret.Animator.GetBool("Shoot")));
            // The blast effect appears where the shot stopped.
            Assert.Equal(shot.transform.position, Object.FindObjectOfType<SpriteRenderer>().transform.position);
            // A shot that flew its full 5 units from x 3.5 would end at -1.5, so the shot stopped
            // short, at the player.
            Assert.True(shot.transform.position.x > -1);
            Host.Run(2f, Dt);
            Assert.Equal((2, 1), (shots, health.CurrentHealth));
            // The second shot hit the player again, and the projectile found is the same instance
            // as before.
            Assert.Same(shot, Object.FindObjectOfType<CustomProjectile>());
        }

        [Fact]
        public void SpawnersStopAtTheirLimitUntilASpawnIsGone()
        {
            var made = new List<(string name, BaseEntity mob)>();
            // Spawned entities are recorded by name; Unity names instantiated copies after their
            // prefab plus a suffix, hence the StartsWith matching below.
            BaseEntity.OnCreateEntity += e => made.Add((e.name, e));
            GameObject Mob(string name) => Host.MakePrefab(() => new GameObject(name).AddComponent<Character>().gameObject);
            Host.BuildScene(() =>
            {
                // The Nest spawns a Slime every second, up to 2 at a time.
                new GameObject("Nest").AddComponent<Spawn>().Set("_spawnObject", Mob("Slime")).Set("_spawnDelay", 1f).Set("_spawnLimit", 2);
                var hive = new GameObject("Hive");
                hive.AddComponent<AIBrain>();
                // The Hive's AI action spawns one Bat at a time, facing right.
                hive.AddComponent<AIActionSpawnObject>().Set("_spawnObject", Mob("Bat")).Set("_spawnLimit", 1).Set("_rightDirection", true)
                    .Set("_spawnDelayMin", 1f).Set("_spawnDelayMax", 1f).Set("_respawnDelayMin", 1f).Set("_respawnDelayMax", 1f);
                new GameObject("Swarm").AddComponent<Spawn>().Set("_spawnObject", Mob("Fly")).Set("_spawnDelay", 1f).Set("_spawnLimit", -1);
                var nest = new GameObject("Wasps");
                nest.AddComponent<AIBrain>();
                nest.AddComponent<AIActionSpawnObject>().Set("_spawnObject", Mob("Wasp")).Set("_spawnLimit", -1)
                    .Set("_spawnDelayMin", 1f).Set("_spawnDelayMax", 1f).Set("_respawnDelayMin", 1f).Set("_respawnDelayMax", 1f);
            });
            BaseEntity First(string name) => made.First(e => e.name.StartsWith(name)).mob;
            int Count(string name) => made.Count(e => e.name.StartsWith(name));
            Host.Run(5.5f, Dt);
            // Within 5.5 s each limited spawner stopped at its limit, with the Slime facing left
            // and the Bat facing right.
            Assert.Equal((2, 1, false, true), (Count("Slime"), Count("Bat"), ((Character)First("Slime")).IsFacingRight, ((Character)First("Bat")).IsFacingRight));
            Assert.Equal((3, 5), (Count("Fly"), Count("Wasp"))); // a negative limit means none
            Object.Destroy(First("Slime").gameObject);
            Object.Destroy(First("Bat").gameObject);
            // Removing one Slime and one Bat frees a place under each limit, and within 4 s each
            // spawner makes one more.
            Host.Run(4f, Dt);
            Assert.Equal((3, 2), (Count("Slime"), Count("Bat")));
        }

        [Fact]
        public void TheDashAITurnsToThePlayerAndDashesAfterItsCooldown()
        {
            Character dasher = null;
            var player = Level(_ =>
            {
                var go = Box("Dasher", 5, 0, "Enemy");
                go.AddComponent<CorgiController>().DefaultParameters.Gravity = 0;
                dasher = go.AddComponent<Character>();
                go.AddComponent<CharacterDash>();
                go.AddComponent<AIBrain>();
                // The dash waits 0.5 s before it starts and 2 s between dashes.
                go.AddComponent<AIActionDash>().Set("_actionCooldown", 2f).Set("_actionDelay", 0.5f);
            });
            Host.Run(0.375f, Dt);
            // After 0.375 s the dasher has turned left toward the player at x 0 but has not moved
            // from x 5.
            Assert.Equal((false, 5f), (dasher.IsFacingRight, dasher.transform.position.x));
            Host.Run(0.5f, Dt);
            // The dash carries it 3 units, from 5 to 2.
            Assert.Equal(2f, dasher.transform.position.x, 3);
            player.transform.position = new Vector3(7, 0);
            Host.Run(2f, Dt);
            // With the player moved to x 7, the dasher turns right but stays put during the
            // cooldown.
            Assert.Equal((true, 2f), (dasher.IsFacingRight, dasher.transform.position.x));
            Host.Run(0.5f, Dt);
            // The next dash covers another 3 units, from 2 to 5.
            Assert.Equal(5f, dasher.transform.position.x, 3);
            Host.Run(1.75f, Dt);
            dasher.gameObject.SetActive(false);
            // The object is switched off and on again between dashes.
            dasher.gameObject.SetActive(true);
            Host.Run(1f, Dt);
            // One more dash still follows, reaching 8.
            Assert.Equal(8f, dasher.transform.position.x, 3);
        }

        [Fact]
        public void TheBossAreaPreviewsTheBossWithInputLockedAndItsDeathOpensTheWayOut()
        {
            var heard = new Heard<LevelEvent>();
            BossArea area = null;
            Health boss = null;
            UIBossPanel panel = null;
            BossWeapon gun = null;
            var player = Level(_ =>
            {
                area = new GameObject("Arena").AddComponent<BossArea>();
                area.VCam = new GameObject("VCam").AddComponent<CinemachineVirtualCamera>();
                boss = Mortal(Box("Boss", 5, 0, "Enemy"), 100);
                area.Boss = boss.gameObject.AddComponent<Character>();
                area.BossBrain = boss.gameObject.AddComponent<AIBrain>();
                (gun = boss.gameObject.AddComponent<BossWeapon>()).ShootPS = boss.gameObject.AddComponent<ParticleSystem>();
                (gun.Projectile, gun.ProjectileStart) = (Shot(true, false), boss.transform);
                (area.BackWall, area.VictoryHitbox) = (new GameObject("Wall"), Box("Victory", 8, 0));
                area.TurretAnimator = new GameObject("Turret").AddComponent<Animator>();
                area.TurretButton = new GameObject("Button").AddComponent<Assets.Scripts.Game.Environment.Button>();
                // The Entry trigger at x 2 starts the boss fight through a persistent listener.
                Box("Entry", 2, 0).AddComponent<Hitbox>().OnHit.AddPersistentListener(area, nameof(BossArea.StartBoss));
                panel = new GameObject("BossPanel").AddComponent<UIBossPanel>();
                (panel.Root = new GameObject("Root").AddComponent<RectTransform>()).SetParent(panel.transform);
                panel.HealthSlider = new GameObject("Bar").AddComponent<Slider>();
            }, game: false);
            // Holding horizontal input shows when the boss intro locks it.
            CrossPlatformInputManager.SetAxis("Horizontal", 1);
            Host.Step(Dt);
            var root = panel.Root.gameObject;
            // Before the fight, the boss, the victory trigger and the panel root are all hidden.
            Assert.False(boss.gameObject.activeSelf || area.VictoryHitbox.activeSelf || root.activeSelf);
            player.transform.position = new Vector3(2, 0);
            Host.Run(1f, Dt);
            // A second after the player steps onto the entry, the boss camera and the boss are
            // shown, while the brain stays off and the horizontal input reads 0.
            Assert.Equal((true, true, false, 0f), (area.VCam.gameObject.activeSelf, boss.gameObject.activeSelf, area.BossBrain.BrainActive, PlayerInput.Instance.Horizontal.Value));
            // The first event recorded is BossStart, and the panel shows a full health bar.
            Assert.Equal((LevelEvent.EventTypes.BossStart, true, 1f), (heard.All[0].EventType, root.activeSelf, panel.HealthSlider.value));
            Host.Run(2.5f, Dt);
            // By 3.5 s the brain is active and the held input reads 1 again.
            Assert.Equal((true, 1f), (area.BossBrain.BrainActive, PlayerInput.Instance.Horizontal.Value));
            // The target lies straight above the boss at (5, 0), so the shot flies upward.
            gun.Shoot(new Vector3(5, 1));
            Host.Run(1.125f, Dt);
            Assert.Equal(new Vector3(5, 10), Object.FindObjectOfType<CustomProjectile>().transform.position);
            boss.TakeDamage(Hit(amount: 40), null, Vector3.zero);
            Host.Step(Dt);
            // 40 of 100 damage leaves the bar at 0.6.
            Assert.Equal(0.6f, panel.HealthSlider.value, 3);
            boss.TakeDamage(Hit(type: DamageType.ForceKill), null, Vector3.zero);
            Host.Step(Dt);
            // The boss's death shows the victory trigger, disables the turret animator and button,
            // and hides the panel.
            Assert.Equal((true, false, true, false), (area.VictoryHitbox.activeSelf, area.TurretAnimator.enabled, area.TurretButton.ButtonDisabled, root.activeSelf));
            Assert.Equal(LevelEvent.EventTypes.BossEnd, heard.All.Last().EventType);
        }
    }
}
