/*
 * Exercises health, damage sources, projectiles and contact triggers in scenes built through the
 * PlayKit helpers declared further down. Each test builds its objects, advances the engine host
 * through Host.Step and Host.Run with the fixed step Dt, and then asserts health, condition
 * states, positions and whether objects are still active. Heard registers with the event register
 * when it is constructed, so it must exist before the events it is meant to record. Level builds a
 * level scene holding the player and the test's extra contents, and steps one frame before
 * returning.
 */
using System;
using System.Collections.Generic;
using GameEngine.Core.ObjectPool;
using GameEngine.Events;
using Misc.VFX;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game.Tests.PlayKit;

namespace Game.Tests
{
    public class DamageTests : WorldTest
    {
        [Fact]
        public void EnemyTouchHurtsThePlayerOncePerRecoveryUntilItDies()
        {
            // The listener is created before the level is built so that it also records the death
            // event.
            var deaths = new Heard<LevelEvent>();
            // The enemy at x 0.5 overlaps the player's 1x1 box at the origin, and its damager
            // deals one touch hit per contact; the player has 3 health and a 1 s recovery from
            // Mortal.
            var player = Level(_ => Enemy(0.5f, 0).gameObject.AddComponent<EnemyDamager>().Set("_damage", Hit()), game: false);
            var health = player.GetComponent<Health>();
            // One hit lands within the first half second, and the recovery that follows blocks the
            // ongoing touch: 3 - 1 = 2.
            Host.Run(0.5f, Dt);
            Assert.Equal(2, health.CurrentHealth);
            // Once the 1 s recovery ends, the still-touching enemy hits again: 2 - 1 = 1.
            Host.Run(1f, Dt);
            Assert.Equal(1, health.CurrentHealth);
            Host.Run(1f, Dt);
            Assert.Equal(0, health.CurrentHealth);
            Assert.Equal(CharacterStates.CharacterConditions.Dead, player.ConditionState.CurrentState);
            // Assert.Single shows that the death is reported exactly once, even though the enemy
            // keeps touching the dead player.
            Assert.Equal(LevelEvent.EventTypes.PlayerDeath, Assert.Single(deaths.All).EventType);
        }

        [Fact]
        public void HitsPassOnlyPastIgnoredSourcesInvincibilityShieldAndRecovery()
        {
            var fx = Fx("Hurt");
            // The tween moves the sprite linearly by one unit up over a quarter second.
            var rise = ScriptableObject.CreateInstance<SpriteTweenSettings>();
            (rise.TweenPosition, rise.PositionCurve, rise.PositionTarget, rise.Duration) = (true, AnimationCurve.Linear(0, 0, 1, 1), Vector3.up, 0.25f);
            var crate = Box("Crate", 2, 1);
            var sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>().transform;
            sprite.SetParent(crate.transform, false);
            var damaged = sprite.gameObject.AddComponent<SpriteTweenAnimation>().Set("_tweens", new[] { rise }).Set("_durationScale", 1f);
            // The crate has 5 health, ignores Projectile-sourced damage, spawns the Hurt effect
            // and plays the tween when it is damaged.
            var health = Mortal(crate, 5).Set("IgnoreDamage", DamageSource.Projectile).Set("DamageEffect", fx).Set("DamageAnimation", damaged);
            Host.Step(Dt);
            int hits = 0;
            health.OnHit += () => hits++;
            // A hit from an ignored source is refused outright: TakeDamage returns false.
            Assert.False(health.TakeDamage(Hit(DamageSource.Projectile), null, Vector3.zero));
            health.Invincibility = true;
            // While invincible, TakeDamage still returns true, yet the assertion further down
            // shows that health is unchanged, so true does not mean health was lost.
            Assert.True(health.TakeDamage(Hit(), null, Vector3.zero));
            health.Invincibility = false;
            health.Shield = true;
            health.TakeDamage(Hit(), null, Vector3.zero);
            // Across the invincible hit and the two shielded hits, health stays 5, OnHit fires
            // once, and a recovery is running.
            health.TakeDamage(Hit(), null, Vector3.zero);
            Assert.Equal((5, 1, true), (health.CurrentHealth, hits, health.Recovering));
            health.Shield = false;
            // This waits out the 1 s recovery so that the next hit gets through.
            Host.Run(1f, Dt);
            // A 2-point hit takes the crate from 5 to 3.
            health.TakeDamage(Hit(amount: 2), null, Vector3.zero);
            Assert.Equal(3, health.CurrentHealth);
            Host.Run(0.5f, Dt);
            // The sprite ends at y 2, which means each play of the tween added one unit up to
            // where the sprite already was.
            Assert.Equal(new Vector3(0, 2), sprite.localPosition); // the damage animation played on both hits
            // The hurt effect is placed at the crate's position (2, 1).
            Assert.Equal(new Vector3(2, 1), UnityEngine.Object.FindObjectOfType<VFXEffect>().transform.position);
        }

        [Fact]
        public void ForceKillBreaksGuardsThatStopAKillThenTheBodyGoes()
        {
            var fx = Fx("Boom");
            var body = Box("Enemy", 3, 0);
            var controller = body.AddComponent<CorgiController>();
            // The body is destroyed 1 s after its death, and the Boom effect plays when it dies.
            var health = Mortal(body, 5).Set("DeathEffect", fx).Set("DelayBeforeDestruction", 1f);
            Host.Step(Dt);
            int deaths = 0;
            health.OnDeath += () => deaths++;
            health.Invincibility = true;
            // A Kill-type hit is stopped by invincibility, so health stays 5.
            health.TakeDamage(Hit(type: DamageType.Kill), null, Vector3.zero);
            Assert.Equal(5, health.CurrentHealth);
            // A recovery is started on top of the invincibility, so two guards now stand in the
            // way.
            health.RecoveringStart(5);
            // ForceKill passes both guards and TakeDamage reports true.
            Assert.True(health.TakeDamage(Hit(type: DamageType.ForceKill), null, Vector3.zero));
            // The death drops health to 0, fires OnDeath once and disables the collider.
            Assert.Equal((0, 1, false), (health.CurrentHealth, deaths, body.GetComponent<Collider2D>().enabled));
            // After the death, the controller's speed is (0, 10).
            Assert.Equal(new Vector2(0, 10), controller.Speed);
            Assert.True(UnityEngine.Object.FindObjectOfType<VFXEffect>().gameObject.activeSelf);
            // A ForceKill on a body that is already dead is refused.
            Assert.False(health.TakeDamage(Hit(type: DamageType.ForceKill), null, Vector3.zero));
            Host.Run(0.5f, Dt);
            // Unity's overloaded == reports destroyed objects as null; at 0.5 s the body still
            // exists, and by 1 s, the DelayBeforeDestruction, it is gone.
            Assert.True(body != null);
            Host.Run(0.5f, Dt);
            Assert.True(body == null);
        }

        [Fact]
        public void AFallenCharacterKeptOnDeathRevivesWhereItStarted()
        {
            var body = Box("Enemy", 1, 1);
            body.AddComponent<CorgiController>();
            // With DestroyOnDeath off, the dead body stays in the scene, and
            // RespawnAtInitialLocation makes revival return it to (1, 1).
            var health = Mortal(body, 2).Set("DestroyOnDeath", false).Set("RespawnAtInitialLocation", true);
            var character = body.AddComponent<Character>();
            Host.Step(Dt);
            // A 5-point hit on 2 health kills the body.
            health.TakeDamage(Hit(amount: 5), null, Vector3.zero);
            // The body is moved away so that the position after revival shows that the start point
            // was used, not the last position.
            body.transform.position = new Vector3(9, 9);
            // This step lets the Character take up the Dead condition.
            Host.Step(Dt);
            Assert.Equal(CharacterStates.CharacterConditions.Dead, character.ConditionState.CurrentState);
            health.Revive();
            // Revival restores full health (2), re-enables the collider and returns the body to
            // its start position.
            Assert.Equal((2, true, new Vector3(1, 1)), (health.CurrentHealth, body.GetComponent<Collider2D>().enabled, body.transform.position));
            Assert.Equal(CharacterStates.CharacterConditions.Normal, character.ConditionState.CurrentState);
            // No recovery carries over from before the death, so the first hit after revival takes
            // health from 2 to 1.
            Assert.True(health.TakeDamage(Hit(), null, Vector3.zero));
            Assert.Equal(1, health.CurrentHealth);
        }

        [Fact]
        public void ABreakableLeavesItsSpawnWhenBrokenButNotWhileInvincible()
        {
            var coin = Host.MakePrefab(() => new GameObject("Coin").AddComponent<SpriteRenderer>().gameObject);
            var crate = Box("Crate", 4, 2);
            // The breakable has 1 health and spawns the coin prefab when it breaks.
            var breakable = crate.AddComponent<Breakable>().Set("InitialHealth", 1).Set("_spawnOnDeath", coin);
            Host.Step(Dt);
            breakable.Invincibility = true;
            // Even a Kill-type hit is blocked while the breakable is invincible, so the crate
            // survives the next frame.
            breakable.TakeDamage(Hit(type: DamageType.Kill), null, Vector3.zero);
            Host.Step(Dt);
            Assert.True(crate != null);
            breakable.Invincibility = false;
            // A single default 1-point hit empties the 1 health, and the crate is gone after one
            // frame.
            breakable.TakeDamage(Hit(), null, Vector3.zero);
            Host.Step(Dt);
            Assert.True(crate == null);
            // The spawned coin appears where the crate stood, at (4, 2).
            Assert.Equal(new Vector3(4, 2), UnityEngine.Object.FindObjectOfType<SpriteRenderer>().transform.position);
        }

        [Fact]
        public void DamagersHurtThePlayerOnlyUnlessToldAndAnEnemyRestsWhileRecovering()
        {
            Health crate = null, enemy = null;
            var player = Level(_ =>
            {
                // Along the x axis, with 1x1 boxes: the crate at 1.2 spans 0.7 to 1.7 and overlaps
                // the spikes (1.2 to 2.2), while neither touches the player at -0.5 to 0.5.
                crate = Mortal(Box("Crate", 1.2f, 0), 3);
                // With _vsPlayerOnly off, the spikes also damage non-player health such as the
                // crate.
                Box("Spikes", 1.7f, 0).AddComponent<BaseDamager>().Set("_damage", Hit()).Set("_vsPlayerOnly", false);
                Box("Wall", 2.4f, 0);
                enemy = Enemy(0.5f, 0);
                enemy.gameObject.AddComponent<EnemyDamager>().Set("_damage", Hit());
            }, game: false);
            // The enemy touching the player begins in a 1 s recovery, during which its contact
            // deals no damage.
            enemy.RecoveringStart(1f);
            var health = player.GetComponent<Health>();
            // The shot is spawned on the wall; it is neither player-only nor set to ignore the
            // player.
            var shot = Shot(false, false).Spawn(new Vector3(2.4f, 0.5f)).GetComponent<CustomProjectile>();
            Host.Run(0.75f, Dt);
            // After 0.75 s the player is still at 3 because the enemy is recovering, the crate has
            // taken one spike hit (3 to 2), and the shot's collider is off after it landed.
            Assert.Equal((3, 2, false), (health.CurrentHealth, crate.CurrentHealth, shot.Collider.enabled));
            Host.Run(0.5f, Dt);
            // After 1.25 s both 1 s recoveries have ended, so the enemy hits the player (3 to 2)
            // and the spikes hit the crate again (2 to 1).
            Assert.Equal((2, 1), (health.CurrentHealth, crate.CurrentHealth));
            Assert.Empty(Host.Errors); // the wall takes no damage and breaks nothing
        }

        [Fact]
        public void AProjectileFliesItsDistanceThenReturnsToItsPool()
        {
            // The pool's creator instantiates copies of the Bolt prefab.
            var pool = new Pool(new PrefabCreator(Bolt<BaseProjectile>().gameObject));
            var bolt = (BaseProjectile)pool.Pop();
            bolt.SetDirection(Vector3.right);
            Host.Run(0.5f, Dt);
            // The bolt flies at 5 units a second, so after 0.5 s it is at x 2.5.
            Assert.Equal(2.5f, bolt.Position.x, 3);
            Host.Run(0.25f, Dt);
            // By 0.75 s it would be at 3.75, past its 3-unit maximum distance, so it has been
            // deactivated and returned to the pool.
            Assert.False(bolt.gameObject.activeSelf);
            // The next Pop reuses the same instance and applies the memento's position, (0, 5).
            Assert.Same(bolt, pool.Pop(new BaseProjectile.Memento { position = new Vector3(0, 5) }));
            Assert.Equal((true, 5f), (bolt.gameObject.activeSelf, bolt.Position.y));
        }

        [Fact]
        public void AProjectileStopsAtWallsAndAtTargetsThatTakeItsHit()
        {
            Character player = null;
            // The enemy at (1.5, 5) ignores projectiles, and the wall stands at (1.5, 10), each in
            // the path of one of the bolts.
            Host.BuildScene(() => { player = Player(); Enemy(1.5f, 5).Set("IgnoreDamage", DamageSource.Projectile); Box("Wall", 1.5f, 10); });
            var pool = new Pool(new PrefabCreator(Bolt<BaseProjectile>().gameObject));
            // Each shot is placed by a memento at x 0 and the given height, with no rotation.
            IPoolObject Shoot(float y) => pool.Pop(new BaseProjectile.Memento { position = new Vector3(0, y), rotation = Quaternion.identity });
            var atPlayer = (BaseProjectile)Shoot(0);
            Host.Step(Dt);
            // A bolt spawned inside the player deals its hit on the first frame and disappears,
            // leaving the player with 3 - 1 = 2.
            Assert.Equal((false, 2), (atPlayer.gameObject.activeSelf, player.GetComponent<Health>().CurrentHealth));
            var atEnemy = (BaseProjectile)Shoot(5);
            atEnemy.SetDirection(Vector3.right);
            Host.Run(0.5f, Dt);
            // The bolt passes the enemy that ignores projectiles and keeps flying.
            Assert.True(atEnemy.gameObject.activeSelf);
            var atWall = (BaseProjectile)Shoot(10);
            atWall.SetDirection(Vector3.right);
            Host.Run(0.5f, Dt);
            // The wall stops the bolt and it is deactivated.
            Assert.False(atWall.gameObject.activeSelf);
        }

        [Fact]
        public void DelayedProjectilesWaitHiddenAndDieWithTheirOwner()
        {
            var owner = new GameObject("Boss").AddComponent<Character>();
            var bolt = UnityEngine.Object.Instantiate(Bolt<Projectile>(p => p.Set("_despawnOnOwnerDead", true)));
            // An empty pool gives the projectile somewhere to be released into when it despawns.
            bolt.LastPool = new Pool(null);
            var gun = new GameObject("Gun").AddComponent<Weapon>();
            gun.Owner = owner;
            // The weapon links the projectile to its owner, which _despawnOnOwnerDead watches.
            bolt.SetWeapon(gun);
            bolt.SetDirection(Vector3.right);
            bolt.SetDelay(0.5f);
            Host.Run(0.375f, Dt);
            // During the 0.5 s delay, the bolt has not moved and its model child stays hidden.
            Assert.Equal((0f, false), (bolt.Position.x, bolt.transform.GetChild(0).gameObject.activeSelf));
            Host.Run(0.25f, Dt);
            // Once the delay has passed, the bolt moves and its model is shown.
            Assert.True(bolt.Position.x > 0 && bolt.transform.GetChild(0).gameObject.activeSelf);
            // The owner's death deactivates the bolt within one frame.
            owner.ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
            Host.Step(Dt);
            Assert.False(bolt.gameObject.activeSelf);
        }

        [Fact]
        public void AThrownProjectileIsPushedOnceAndIgnoresContacts()
        {
            // Gravity is off, so only the initial push sets the velocity.
            var bolt = UnityEngine.Object.Instantiate(Bolt<ThrownProjectile>(p => p.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0));
            Box("Wall", 1, 0);
            bolt.SetDirection(Vector3.right);
            Host.Run(0.5f, Dt);
            // The bolt crosses the wall at x 1 and stays active, because contacts do not stop a
            // thrown projectile.
            Assert.True(bolt.gameObject.activeSelf);
            // The velocity still equals the 50 speed times Dt (6.25) after half a second, so the
            // push was applied once rather than on every frame.
            Assert.Equal(50f * Dt, bolt.GetComponent<Rigidbody2D>().velocity.x, 3);
        }

        [Fact]
        public void HitboxesAndInteractablesAnswerOnlyThePlayer()
        {
            var heard = new Heard<LevelEvent>();
            Assets.Scripts.Misc.Hitbox hitbox = null;
            var player = Level(_ =>
            {
                // An enemy at (0, 3) shares the spot with the hitbox and the door, so their
                // triggers also meet it.
                Enemy(0, 3);
                (hitbox = Box("Hitbox", 0, 3).AddComponent<Assets.Scripts.Misc.Hitbox>()).DeactivateOnHit = true;
                var door = Box("Door", 0, 3).AddComponent<Interactable>();
                var opened = new UnityEngine.Events.UnityEvent();
                // The persistent listener makes the door's own UnityEvent call its
                // TriggerLevelEvent.
                opened.AddPersistentListener(door, nameof(Interactable.TriggerLevelEvent));
                door.Set("_triggerType", Interactable.TriggerType.Both).Set("_unityEventsToTrigger", opened)
                    .Set("_levelEvent", new LevelEvent(LevelEvent.EventTypes.BossStart));
            }, game: false);
            int hits = 0;
            hitbox.OnHit.AddListener(() => hits++);
            Host.Step(Dt);
            // With only the enemy touching them, neither the hitbox nor the door reacts.
            Assert.Equal((0, 0), (hits, heard.All.Count));
            // The player is moved onto the triggers for one frame and then moved away again.
            player.transform.position = new Vector3(0, 3);
            Host.Step(Dt);
            player.transform.position = Vector3.zero;
            Host.Step(Dt);
            // The hitbox counted one hit and deactivated itself, and two level events were
            // recorded over the enter and exit.
            Assert.Equal((1, false, 2), (hits, hitbox.gameObject.activeSelf, heard.All.Count));
        }
    }

    /// <summary>What a level scene holds, built with the engine stand-in, and a listener for game events.</summary>
    static class PlayKit
    {
        /// <summary>
        /// An eighth of a second is exact in binary floating point, so sums of steps land exactly
        /// on the times the tests use.
        /// </summary>
        public const float Dt = 0.125f;

        /// <summary>
        /// By default a hit is a 1-point Touch hit of the Default type.
        /// </summary>
        public static Damage Hit(DamageSource s = DamageSource.Touch, int amount = 1, DamageType type = DamageType.Default)
            => new Damage { Source = s, Amount = amount, Type = type };

        /// <summary>
        /// Colliders are triggers unless the caller asks for a solid one, as Player does.
        /// </summary>
        public static GameObject Box(string name, float x, float y, string tag = "Untagged", bool trigger = true)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = new Vector3(x, y);
            go.AddComponent<BoxCollider2D>().isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// Initial and maximum health both start at hp, and a 1 s recovery follows each hit by
        /// default.
        /// </summary>
        public static Health Mortal(GameObject go, int hp, float recovery = 1f)
            => go.AddComponent<Health>().Set("InitialHealth", hp).Set("MaximumHealth", hp).Set("RecoveringDuration", recovery);

        public static Health Enemy(float x, float y, int hp = 3) => Mortal(Box("Enemy", x, y, "Enemy"), hp);

        // A pooled effect prefab (a particle system; a trigger box when it can hit).
        public static VFXEffect Fx(string name, Action<GameObject> more = null) => Host.MakePrefab(() =>
        {
            var go = new GameObject(name);
            var fx = go.AddComponent<VFXEffect>();
            // The effect's particle list holds the single particle system on its own object.
            fx.ParticleSystems = new List<ParticleSystem> { go.AddComponent<ParticleSystem>() };
            // Callers add their own components after the base effect is set up.
            more?.Invoke(go);
            return go;
        }).GetComponent<VFXEffect>();

        // A projectile prefab flying at 5 units a second for 3 units, with a model child.
        public static T Bolt<T>(Action<T> more = null) where T : BaseProjectile => Host.MakePrefab(() =>
        {
            var go = Box("Bolt", 0, 0);
            var model = new GameObject("Model");
            model.transform.SetParent(go.transform);
            var p = go.AddComponent<T>().Set("_speed", 50f).Set("_maxDistance", 3f).Set("_damage", Hit(DamageSource.Projectile));
            // Only Projectile has a model field to fill; the Model child is created for every bolt
            // type.
            if (p is Projectile) p.Set("_model", model);
            more?.Invoke(p);
            return go;
        }).GetComponent<T>();

        // An effect that flies and hurts: a trigger box with a CustomProjectile, released half a second after it lands.
        public static VFXEffect Shot(bool vsPlayerOnly, bool ignorePlayer, VFXEffect explosion = null) => Fx("Shot", go =>
        {
            // The shot's trigger collider and the VFXEffect from Fx are handed to the
            // CustomProjectile, which gets a Projectile-sourced hit.
            var shot = go.AddComponent<CustomProjectile>();
            (shot.Collider = go.AddComponent<BoxCollider2D>()).isTrigger = true;
            (shot.VsPlayerOnly, shot.IgnorePlayer, shot.ExplosionFX, shot.DamageParams) = (vsPlayerOnly, ignorePlayer, explosion, Hit(DamageSource.Projectile));
            (shot.Effect = go.GetComponent<VFXEffect>()).ReleaseDelay = 1.5f;
        });

        // The game controller as the boot scene holds it, kept across scenes (entities wake within 100 units).
        public static GameController Game()
        {
            var gc = new GameObject("Game").AddComponent<GameController>();
            // These fields hold squared distances, and 1e4 is 100 squared.
            gc.ActiveEnemiesSqrDistance = gc.InactiveEnemiesSqrDistance = 1e4f;
            return gc;
        }

        // The player: a 1x1 body without gravity, 3 health, the game's abilities and the touch controls it needs.
        public static Character Player(float x = 0, float y = 0, int hp = 3)
        {
            // The controls prefab is registered under the resource path the player loads, with a
            // Fire button named "Fire1".
            Host.RegisterResource("UI/MobileControls", Host.MakePrefab(() =>
            {
                var rig = new GameObject("Controls");
                rig.AddComponent<MobileControlRig>();
                rig.AddComponent<CanvasGroup>();
                var fire = new GameObject("Fire");
                fire.AddComponent<ButtonHandler>().Name = "Fire1";
                fire.transform.SetParent(rig.transform);
                return rig;
            }));
            // The player's collider is solid rather than a trigger, and it is tagged Player.
            var go = Box("Player", x, y, "Player", false);
            // Zero gravity keeps the player in place unless a test moves it.
            go.AddComponent<CorgiController>().DefaultParameters.Gravity = 0f;
            // A dead player stays in the scene, so its Dead condition can still be checked.
            Mortal(go, hp).Set("DestroyOnDeath", false);
            go.AddComponent<Animator>().SetInteger("Stance", 0);
            var c = go.AddComponent<Character>();
            c.CharacterType = Character.CharacterTypes.Player;
            (c.CharacterModel = new GameObject("Model")).transform.SetParent(go.transform, false);
            // The invincibility ability is present but not permitted.
            go.AddComponent<CharacterInvincibility>().Set("_damage", Hit()).Permitted = false;
            go.AddComponent<CharacterHardy>();
            Transform Point(float px) { var t = new GameObject("Point").transform; t.SetParent(go.transform, false); t.localPosition = new Vector3(px, 0); return t; }
            // Fireballs start 0.5 units ahead of the player and aim at 1.5 units, and the shot
            // ignores the player.
            go.AddComponent<CharacterThrowFireball>().Set("ProjectilePrefab", Shot(false, true)).Set("_projectileStart", Point(0.5f))
                .Set("_projectileAim", Point(1.5f)).Set("_delayBetweenShots", 1f).Permitted = false;
            go.AddComponent<CharacterJumpOnHead>().Set("_damage", Hit(DamageSource.JumpOnHead));
            go.AddComponent<CharacterSwim>();
            return c;
        }

        // Builds a level scene (by default after a boot scene with the game controller) holding the player and `more`, and runs its first frame.
        public static Character Level(Action<Character> more = null, bool game = true)
        {
            // The boot scene is built and stepped first, so the game controller already exists
            // when the level starts.
            if (game)
            {
                Host.BuildScene(() => Game());
                Host.Step(Dt);
            }
            Character player = null;
            // The player is created first and passed to more, so extra contents can refer to it.
            Host.BuildScene("Level", () => { player = Player(); more?.Invoke(player); });
            Host.Step(Dt);
            return player;
        }

        public class Heard<T> : EventListener<T>
        {
            /// <summary>
            /// Every received event is kept in arrival order.
            /// </summary>
            public readonly List<T> All = new List<T>();
            public Heard() => EventRegister.EventStartListening(this);
            public void OnEvent(T e) => All.Add(e);
        }
    }
}
