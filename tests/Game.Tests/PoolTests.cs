/*
 * Tests the object pools and the effect lifetimes built on them: VFXEffect prefabs spawned through
 * PoolManager, PoolWarmer, ZPoolManager popping with mementos, particle, animation and sound
 * effects that push themselves back, and TransformAttachmentManager. Prefabs are built with
 * Host.MakePrefab and scenes with Host.BuildScene. Time is advanced with Host.Run or Host.Step so
 * that delayed releases and end-of-effect checks fire. As SysTest subclasses, the tests also fail
 * if the host recorded errors.
 */
using System.Collections.Generic;
using Assets.Scripts.Misc;
using GameEngine.Core.ObjectPool;
using Misc.ObjectPool;
using Misc.VFX;
using UnityEngine;
using Xunit;
using Pools = Misc.ObjectPool.PoolManager;

namespace Game.Tests
{
    public class PoolTests : SysTest
    {
        // An effect prefab with one special part, released by itself after `delay` seconds.
        static VFXEffect Effect(float delay) => Host.MakePrefab(() =>
        {
            var fx = SysKit.Make<VFXEffect>("Spark");
            fx.ReleaseDelay = delay;
            fx.SpecialParts = new List<GameObject> { new GameObject("Trail") };
            fx.SpecialParts[0].transform.SetParent(fx.transform);
            return fx.gameObject;
        }).GetComponent<VFXEffect>();

        [Fact]
        public void SpawnedEffectIsReusedAfterItsDelayOrRelease()
        {
            var prefab = Effect(1f);
            VFXSpawner spawner = null;
            Host.BuildScene(() =>
            {
                spawner = SysKit.Make<VFXSpawner>("Spawner");
                spawner.VFXPrefab = prefab;
                spawner.transform.position = new Vector3(3, 4, 0);
            });
            // The spawned copy sits at the spawner's position and is parented under the pool root.
            spawner.Spawn();
            var fx = Object.FindObjectOfType<VFXEffect>();
            Assert.Equal(new Vector3(3, 4, 0), fx.transform.position);
            Assert.Same(Pools.Instance.Root, fx.transform.parent);
            // With a 1 s delay, the effect is still active at 0.9 s and released by 1.1 s.
            Host.Run(0.9f);
            Assert.True(fx.gameObject.activeSelf);
            Host.Run(0.2f);
            Assert.False(fx.gameObject.activeSelf);

            // The next spawn reuses the released instance instead of creating one.
            var again = prefab.Spawn(Vector3.zero);
            Assert.Same(fx, again);
            again.SetSpecialPartActive(0, false);
            Host.Run(0.5f);
            // Release succeeds once and returns false when the effect is already released.
            // Releasing also turns the disabled special part back on.
            Assert.True(again.Release());
            Assert.False(again.Release());
            Assert.True(again.SpecialParts[0].activeSelf);

            // The early release dropped the pending one: the next copy gets its own full delay.
            prefab.Spawn(Vector3.zero);
            // The dropped timer would have fired 0.5 s after this spawn. The effect is still
            // active at 0.6 s and gone by 1.1 s, one full 1 s delay.
            Host.Run(0.6f);
            Assert.True(fx.gameObject.activeSelf);
            Host.Run(0.5f);
            Assert.False(fx.gameObject.activeSelf);
            // Instantiator applies the rotation it is given.
            Assert.Equal(Quaternion.Euler(0, 0, 90), Instantiator.Instantiate(prefab, Vector3.zero, Quaternion.Euler(0, 0, 90)).transform.rotation);
        }

        [Fact]
        public void WarmedPoolsServeSpawnsAndUnknownClonesAreRefused()
        {
            var prefab = Effect(5f);
            // Of the three entries, only the prefab's two copies end up under the pool root; the
            // empty entry and the non-effect prefab add nothing there.
            Host.BuildScene(() => SysKit.Make<PoolWarmer>("Warmer").With("_warmedObjects", new List<PoolWarmer.WarmedObject>
            {
                new PoolWarmer.WarmedObject { Prefab = prefab.gameObject, Count = 2 },
                new PoolWarmer.WarmedObject(),
                new PoolWarmer.WarmedObject { Prefab = new GameObject("NotPooled"), Count = 3 },
            }));
            var root = Pools.Instance.Root;
            Assert.Equal(2, root.childCount);
            // Warmed copies wait inactive.
            Assert.False(root.GetChild(0).gameObject.activeSelf);

            // The spawn takes a warmed copy, so the root still has two children.
            var fx = prefab.Spawn(Vector3.one);
            Assert.Equal(2, root.childCount);
            Assert.True(fx.gameObject.activeSelf);

            int released = 0;
            // The count stays at 1 after a second spawn and release, so the handler ran only once.
            Pools.Instance.AddReleaseHandler(fx, _ => released++);
            fx.Release();
            prefab.Spawn(Vector3.one).Release();
            Assert.Equal(1, released);

            // A copy made outside the pool can't be released, and a "No pool found" warning is
            // logged.
            Assert.False(Object.Instantiate(prefab).Release());
            Assert.Contains(Host.Logs, l => l.type == LogType.Warning && l.message.StartsWith("No pool found"));
        }

        [Fact]
        public void PoolReusesTheOldestFirstAndMementosRestorePose()
        {
            var prefab = Host.MakePrefab(() => SysKit.Make<BaseEffect>("Puff").gameObject);
            ZPoolManager pools = null;
            Host.BuildScene(() => (pools = SysKit.Make<ZPoolManager>("Pools")).pooled = new[] { prefab });
            var turned = Quaternion.Euler(0, 0, 90);
            // The memento sets the position and rotation on pop. The clone keeps the prefab's name
            // and records its pool in LastPool.
            var a = pools.GetPoolAndPop<BaseEffect>(prefab, new BaseEffect.Memento(new Vector3(1, 2, 0), turned));
            var b = pools.GetPoolAndPop<BaseEffect>(prefab, new BaseEffect.Memento(Vector3.zero, Quaternion.identity));
            Assert.Equal("Puff", a.name);
            Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
            Assert.Equal(turned, a.transform.rotation);
            Assert.Same(pools.GetPool(prefab), a.LastPool);

            // b's pose, captured before both effects are stopped, is applied to the next pop.
            var pose = b.GetState();
            a.Stop();
            b.Stop();
            Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
            // a was stopped first, so the oldest free instance comes back first, posed as b was.
            var first = pools.GetPoolAndPop<BaseEffect>(prefab, pose);
            Assert.Same(a, first);
            Assert.Equal(Vector3.zero, first.transform.position);
            Assert.Equal(Quaternion.identity, first.transform.rotation);
            first.Play();
            Assert.True(first.gameObject.activeSelf);

            // After Clear and a step, the pooled b is destroyed (Unity's overloaded == reports it
            // as null) and the prefab's pool is a new one.
            pools.Clear();
            Host.Step(SysKit.Dt);
            Assert.True(b == null);
            Assert.NotSame(pools.GetPool(prefab), a.LastPool);
        }

        [Fact]
        public void ParticleAnimationAndSoundEffectsReturnToTheirPoolWhenDone()
        {
            // Self-pushing effects: a particle burst lasting 1 s, an animation of 0.3 s and a
            // looping 0.6 s sound.
            var particle = Host.MakePrefab(() =>
            {
                var e = SysKit.Make<ParticleEffect>("Burst").With("_autoPush", true);
                var main = e.gameObject.AddComponent<ParticleSystem>().main;
                main.duration = 1f;
                return e.gameObject;
            });
            var flash = Host.MakePrefab(() =>
            {
                var e = SysKit.Make<AnimationEffect>("Flash").With("_autoPush", true);
                e.gameObject.AddComponent<Animation>().clip = new AnimationClip { length = 0.3f };
                return e.gameObject;
            });
            var bang = Host.MakePrefab(() =>
            {
                var e = SysKit.Make<SoundEffect>("Bang").With("_autoPush", true);
                var source = e.gameObject.AddComponent<AudioSource>();
                source.clip = new AudioClip { length = 0.6f };
                source.loop = true;
                return e.gameObject;
            });
            // Each effect is popped straight from its own Pool, with no manager involved.
            var burst = (BaseEffect)new Pool(new PrefabCreator(particle)).Pop();
            var anim = (BaseEffect)new Pool(new PrefabCreator(flash)).Pop();
            var sound = (SoundEffect)new Pool(new PrefabCreator(bang)).Pop();
            sound.Play();

            // At 0.45 s only the 0.3 s animation is back. At 0.75 s the sound is back and stopped
            // despite its loop. The burst returns by 1.05 s.
            Host.Run(0.45f);
            Assert.False(anim.gameObject.activeSelf);
            Assert.True(sound.gameObject.activeSelf && burst.gameObject.activeSelf);
            Host.Run(0.3f);
            Assert.False(sound.gameObject.activeSelf);
            Assert.False(sound.GetComponent<AudioSource>().isPlaying);
            Assert.True(burst.gameObject.activeSelf);
            Host.Run(0.3f);
            Assert.False(burst.gameObject.activeSelf);

            // A reused effect plays again and goes back once more.
            Assert.Same(burst, burst.LastPool.Pop());
            // Popping again restarts the particle system, and 1.05 s later the effect is back in
            // its pool.
            Assert.True(burst.gameObject.activeSelf && burst.GetComponent<ParticleSystem>().isPlaying);
            Host.Run(1.05f);
            Assert.False(burst.gameObject.activeSelf);
        }

        [Fact]
        public void AttachedTransformsFollowTheirTargetAndDropWhenItIsReleased()
        {
            // A 10 s delay keeps the target live for the whole test.
            var target = Effect(10f).Spawn(new Vector3(1, 1, 0));
            Transform follower = null, rider = null;
            Host.BuildScene(() =>
            {
                follower = new GameObject("Follower").transform;
                rider = new GameObject("Rider").transform;
            });
            var manager = TransformAttachmentManager.Instance;
            // With a (0,2,0) offset the follower sits at (5,2,0) once the target moves to (5,0,0).
            // The rider has no offset and also copies the target's rotation.
            manager.AttachTransform(follower, target.transform, new Vector3(0, 2, 0));
            manager.AttachTransform(new AttachedObject { ThisTransform = rider, TargetTransform = target.transform, CopyRotation = true });
            target.transform.position = new Vector3(5, 0, 0);
            target.transform.rotation = Quaternion.Euler(0, 0, 45);
            Host.Step(SysKit.Dt);
            Assert.Equal(new Vector3(5, 2, 0), follower.position);
            Assert.Equal(new Vector3(5, 0, 0), rider.position);
            Assert.Equal(target.transform.rotation, rider.rotation);

            // The target is released while the rider is inactive. After the target moves to
            // (9,9,0) and the rider reactivates, both followers keep their last positions, so
            // release dropped their attachments.
            rider.gameObject.SetActive(false);
            target.Release();
            Host.Step(SysKit.Dt);
            target.transform.position = new Vector3(9, 9, 0);
            rider.gameObject.SetActive(true);
            Host.Step(SysKit.Dt);
            Assert.Equal(new Vector3(5, 2, 0), follower.position);
            Assert.Equal(new Vector3(5, 0, 0), rider.position);
        }
    }
}
