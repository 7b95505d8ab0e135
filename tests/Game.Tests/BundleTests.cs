/*
 * Covers asset bundle loading against a temporary streaming folder. The constructor points the
 * host's streaming path at a folder under persistent data, and Dispose puts the saved path back.
 * Bundle writes zip files whose entries hold their own path as text. LocalList writes the bundle
 * list and makes the loader read it, so most tests call both before asking the loader for
 * anything. The tests cover the initial loader's progress, the list storage formats, version
 * choice, asset caching, callbacks, UI references, SD variants and location tasks. They step the
 * host clock wherever a load finishes later.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BundleTests : SysTest
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the path from before
        /// the swap, ready for Dispose.
        /// </summary>
        readonly string _streaming = Host.StreamingAssetsPath;
        /// <summary>
        /// A property, so it follows later changes to the streaming path, such as the move in the
        /// request test.
        /// </summary>
        string Folder => Path.Combine(Host.StreamingAssetsPath, "AssetBundles");
        static AssetBundlesLoader Loader => AssetBundlesLoader.Instance;

        public BundleTests() => Host.StreamingAssetsPath = Path.Combine(Host.PersistentDataPath, "streaming");

        public override void Dispose()
        {
            Host.StreamingAssetsPath = _streaming;
            // Restored before the base cleanup, so later tests see the host's usual folder.
            base.Dispose();
        }

        // A local bundle: a zip whose entries are its assets, each holding its own path as text.
        void Bundle(string name, params string[] assets)
        {
            Directory.CreateDirectory(Folder);
            // Create mode makes a new file, so a test writes each bundle name only once.
            using var zip = ZipFile.Open(Path.Combine(Folder, name), ZipArchiveMode.Create);
            foreach (var asset in assets)
                using (var w = new StreamWriter(zip.CreateEntry(asset).Open())) w.Write(asset);
        }

        // The local bundle list (flat format), read by the loader; every bundle at version 1, crc 5.
        void LocalList(params string[] names)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "bundles_gv1.json"),
                "{" + string.Join(",", names.Select(n => $"\"{n}\":{{\"v\":1,\"size\":9,\"hash\":\"5\"}}")) + "}");
            Assert.True(Loader.LoadStreamingBundleList());
        }

        [Fact]
        public void InitialLoaderReportsProgressAndFinishesOnceEveryTaskIsDone()
        {
            // settings_text is written to disk but left out of this list, so at first only the
            // downloaded list names it.
            var local = new[] { "commonresources", "settings", "audio", "settings_levels" };
            foreach (var name in local.Append("settings_text")) Bundle(name, $"Assets/SettingsBundles/{name}.txt");
            LocalList(local);
            Loader.SaveDownloadedBundleList("{\"settings_text\":{\"v\":1,\"size\":9,\"hash\":\"5\"}}");
            var initial = new InitialBundlesLoader();
            int screens = 0, loaded = 0;
            initial.LoadInitialBundles(() => screens++, () => loaded++);
            Assert.Equal(1, screens);
            // The total here is 5, matching the five bundle names across the two lists.
            Assert.Equal(5, initial.GetBundlesTotalSize());

            // The text bundle is only on the server, which cannot be reached.
            Host.Step(SysKit.Dt);
            // Four of five tasks are done after one step, giving 0.8. The fifth waits on the
            // unreachable server, so the finished callback has not run.
            Assert.Equal(0.8f, initial.GetProgressValue(), 3);
            Assert.Equal(0, loaded);
            Assert.True(initial.InLoadingBundles());

            // Relisting all five locally lets the fifth load from the streaming folder instead of
            // the server.
            LocalList(local.Append("settings_text").ToArray());
            Loader.LoadAssetBundle("settings_text");
            Host.Step(SysKit.Dt);
            Assert.Equal(1, loaded);
            Assert.True(initial.AllBundlesLoaded());
            Assert.Equal(1f, initial.GetProgressValue());
            // A handler added after loading has finished is called at once, taking the count from
            // 1 to 2.
            initial.OnLoaded += () => loaded++;
            Assert.Equal(2, loaded);
            // The asset is found under Assets/SettingsBundles by bundle, name and extension. Its
            // text is the path Bundle stored in it.
            Assert.Equal("Assets/SettingsBundles/settings_text.txt", Loader.GetSettingsAsset<TextAsset>("settings_text", null, "settings_text", "txt").text);
        }

        [Fact]
        public void BundlesStorageReadsBothListFormatsAndWritesOne()
        {
            var storage = new BundlesStorage(Host.PersistentDataPath, 3);
            Assert.True(storage.Deserialize("{\"ui\":{\"v\":2,\"size\":100,\"hash\":\"77\"}}"));
            var ui = storage.GetBundleParams("ui");
            // Version 2 with the 3 passed to the constructor gives 30002, consistent with 3 ×
            // 10000 + 2. The hash text 77 becomes crc 77.
            Assert.Equal((2, 100, 77u, 30002), (ui.version, ui.fileSize, ui.crc, ui.fullVersion));

            // The second format nests entries under data: a bare number gives only a version, and
            // an object uses v, fs and crc. Reading it replaces the earlier entries, so ui is
            // gone.
            Assert.True(storage.Deserialize("{\"data\":{\"old\":4,\"new\":{\"v\":5,\"fs\":9,\"crc\":\"12\"}}}"));
            Assert.False(storage.IsContainsBundle("ui"));
            Assert.Equal(4, storage.GetBundleParams("old").version);
            var fresh = storage.GetBundleParams("new");
            Assert.Equal((5, 9, 12u), (fresh.version, fresh.fileSize, fresh.crc));

            // Only one format is written. Reading it back into a new storage must give the same
            // pairs, compared after sorting by key.
            Assert.True(storage.SaveToFile(storage.Serialize()));
            var copy = new BundlesStorage(Host.PersistentDataPath, 3);
            Assert.True(copy.LoadFromFile());
            Assert.Equal(storage.Bundles.OrderBy(b => b.Key), copy.Bundles.OrderBy(b => b.Key));

            // An empty data object is rejected, and the copy then reports itself not loaded
            // although it had loaded a file just before.
            Assert.False(copy.Deserialize("{\"data\":{}}"));
            Assert.False(copy.IsLoaded());
            Assert.False(new BundlesStorage(Path.Combine(Host.PersistentDataPath, "none"), 3).LoadFromFile());
        }

        [Fact]
        public void BundleEntryIsChosenByCrcThenVersion()
        {
            // All three local entries are version 1 with crc 5. The downloaded list differs in a
            // different way for each.
            LocalList("same", "nocrc", "changed");
            Loader.SaveDownloadedBundleList("{\"same\":{\"v\":2,\"size\":9,\"hash\":\"5\"},\"nocrc\":{\"v\":3,\"size\":9,\"hash\":\"0\"}," +
                "\"changed\":{\"v\":4,\"size\":9,\"hash\":\"6\"},\"remote\":{\"v\":2,\"size\":9,\"hash\":\"1\"}}");
            // The crc matches the local one, so the local version 1 (10001) is kept even though
            // the download says 2.
            Assert.True(Loader.IsBundleFullVersionEqual("same", 10001));
            // A hash of 0 still gives the downloaded version 3, so 10003.
            Assert.True(Loader.IsBundleFullVersionEqual("nocrc", 10003));
            // A different crc takes the downloaded version 4, so 10004.
            Assert.True(Loader.IsBundleFullVersionEqual("changed", 10004));
            // Listed only in the download, so its version 2 gives 10002.
            Assert.True(Loader.IsBundleFullVersionEqual("remote", 10002));
        }

        [Fact]
        public void LocalBundleGivesCachedAssetsUntilUnloaded()
        {
            Bundle("commonresources", "Assets/Prefabs/ResBundles/ui/icon.txt");
            LocalList("commonresources");
            int called = 0;
            Loader.LoadAssetBundleWithCallback("commonresources", true, () => called++);
            // A local bundle counts as loaded straight away with full version 10001, but its
            // callback waits for the next step.
            Assert.True(Loader.IsAssetBundleLoaded("commonresources", out int version));
            Assert.Equal(10001, version);
            Assert.Equal(0, called);
            Host.Step(SysKit.Dt);
            Loader.LoadAssetBundleWithCallback("commonresources", true, () => called++);
            // After the step the first callback has run, and a request for an already loaded
            // bundle calls back at once, so the count is 2.
            Assert.Equal(2, called);

            // Bundle, folder, name and extension map to Assets/Prefabs/ResBundles/ui/icon.txt.
            var icon = Loader.GetResourceAsset<TextAsset>("commonresources", "ui", "icon", "txt");
            Assert.Equal("Assets/Prefabs/ResBundles/ui/icon.txt", icon.text);
            Loader.GetLoadedAssetBundle("commonresources").Unload(false);
            // Unloading the bundle object directly leaves the loader's cache alone, so the same
            // asset instance comes back.
            Assert.Same(icon, Loader.GetResourceAsset<TextAsset>("commonresources", "ui", "icon", "txt"));
            Assert.Null(Loader.GetBundleAsset<TextAsset>("commonresources", "Assets/none.txt"));

            Loader.UnloadAssetBundle("commonresources");
            Assert.False(Loader.IsAssetBundleLoaded("commonresources"));
            // Unloading through the loader also drops the cached asset.
            Assert.Null(Loader.GetResourceAsset<TextAsset>("commonresources", "ui", "icon", "txt"));
        }

        [Fact]
        public void RequestedBundlesCallEveryCallerBackAndAFailedOneIsNotLoaded()
        {
            Bundle("ui", "a.txt");
            // Plain text under a listed name, so loading it fails.
            File.WriteAllText(Path.Combine(Folder, "broken"), "not a bundle");
            LocalList("ui", "broken");
            Host.StreamingAssetsPath = Path.Combine(Host.PersistentDataPath, "moved"); // listed paths now load by request
            int called = 0;
            Loader.LoadAssetBundleWithCallback("ui", true, () => called++);
            Loader.LoadAssetBundleWithCallback("ui", true, () => called++);
            Loader.LoadAssetBundle("broken");
            Host.Step(SysKit.Dt);
            // Both callers of the same bundle are called after one step.
            Assert.Equal(2, called);
            Assert.False(Loader.IsAssetBundleLoaded("broken"));
            AssetBundlesLoader.GetBundleList(() => called++);
            // With the list already loaded, this callback runs at once.
            Assert.Equal(3, called);
        }

        [Fact]
        public void ALaterRequestForAnAssetAlreadyLoadedIsToldToo()
        {
            Bundle("ui", "Assets/icon.png");
            LocalList("ui");
            var assets = ABAssetCollection.Create("ui");
            int told = 0;
            assets.LoadAsset("Assets/icon.png", false).OnLoaded += r => told++;
            Host.Run(0.1f);
            // A second request for a path already loaded still raises OnLoaded for its own
            // handler.
            var again = assets.LoadAsset("Assets/icon.png", false);
            again.OnLoaded += r => told++;
            Host.Run(0.1f);
            Assert.Equal(2, told);
            // The sprite's name is the file name without its extension.
            Assert.Equal("icon", again.GetAsset<Sprite>().name);
        }

        [Fact]
        public void AssetReferencesAndPreloadablesFillImagesFromBundles()
        {
            Bundle("ui", "Assets/icon.png");
            LocalList("ui");
            // Loaded ahead, so the badge's reference can be filled right after LoadAssets without
            // a step.
            Loader.LoadAssetBundle("ui");
            Image icon = null, badge = null;
            UIAssetReferences references = null;
            Host.BuildScene(() =>
            {
                references = SysKit.Make<UIAssetReferences>("References");
                badge = SysKit.Make<Image>("Badge", references.transform);
                // With sets the reference's bundle path through its field name.
                badge.gameObject.AddComponent<UISpriteAssetReference>().asset = new AssetBundleSprite { bundleName = "ui" }.With("bundlePath", "Assets/icon.png");
                icon = SysKit.Make<Image>("Icon");
                icon.gameObject.AddComponent<ImageSpritePreloadable>().With("_bundleName", "ui").With("_assetPath", "Assets/icon.png");
            });
            references.FillData();
            references.LoadAssets();
            Assert.Equal("icon", badge.sprite.name);

            // The preloadable's own request fills its image a frame later, then closes the bundle.
            Assert.Null(icon.sprite);
            Host.Step(SysKit.Dt);
            Host.Step(SysKit.Dt);
            Assert.Same(badge.sprite, icon.sprite);
            // After filling its image, the preloadable has closed ui, although this test loaded it
            // at the start.
            Assert.False(Loader.IsAssetBundleLoaded("ui"));
            icon.gameObject.SetActive(false);
            // Deactivating the image clears the sprite the preloadable gave it.
            Assert.Null(icon.sprite);
        }

        [Fact]
        public void SdDevicesGetSdVariantNames()
        {
            // systemMemorySize is in megabytes. At 1024 the SD variant is chosen.
            SystemInfo.systemMemorySize = 1024;
            Assert.Equal(AssetBundleVariants.AssetBundlesVariant.GraphicsSD, AssetBundleVariants.CalculateAssetBundleVariant());
            // For these names the last suffix (_big, _hd or _x) becomes _sd.
            Assert.Equal("loc3_def_sprites_sd", AssetBundleVariants.GetBundleVariantName("loc3_def_sprites_big"));
            Assert.Equal("loc2_building_anims_sd", AssetBundleVariants.GetBundleVariantName("loc2_building_anims_hd"));
            Assert.Equal("decor_sprites_sd", AssetBundleVariants.GetBundleVariantName("decor_sprites_x"));
            // These two names keep their _x suffix.
            Assert.Equal("location_decor_sprites_x", AssetBundleVariants.GetBundleVariantName("location_decor_sprites_x"));
            Assert.Equal("audio_x", AssetBundleVariants.GetBundleVariantName("audio_x"));

            SystemInfo.systemMemorySize = 0;
            // A reported memory of 0 gives the HD variant.
            Assert.True(AssetBundleVariants.CalculateAssetBundleVariant() == AssetBundleVariants.AssetBundlesVariant.GraphicsHD);
        }

        [Fact]
        public void LocationTasksAreChosenByLocationAndChapter()
        {
            var controller = new LocationBundlesController();
            // Calls the private CreateTask overload chosen by whether a chapter is given, and
            // returns the name of the task type it builds.
            string Choose(string name, params object[] chapter)
            {
                var types = chapter.Length == 0 ? new[] { typeof(string) } : new[] { typeof(string), typeof(int) };
                var method = typeof(LocationBundlesController).GetMethod("CreateTask", BindingFlags.NonPublic | BindingFlags.Instance, null, types, null);
                return method.Invoke(controller, chapter.Prepend(name).ToArray()).GetType().Name;
            }
            // Without a chapter, location 0 loads, location 1 preloads and location 2 gets an
            // empty task, whether the name ends in def, rep or repCommon.
            Assert.Equal("LoadLocationAssetsTask", Choose("loc0def"));
            Assert.Equal("LoadLocationAssetsTask", Choose("loc0rep"));
            Assert.Equal("PreloadLocationAssetTask", Choose("loc1rep"));
            Assert.Equal("EmptyLocationAssetTask", Choose("loc2rep"));
            Assert.Equal("PreloadLocationAssetTask", Choose("loc1repCommon"));
            // With chapter 2, location 2 loads, while location 1 and a def name for location 2 get
            // empty tasks.
            Assert.Equal("LoadLocationAssetsTask", Choose("loc2rep", 2));
            Assert.Equal("LoadLocationAssetsTask", Choose("loc2repCommon", 2));
            Assert.Equal("EmptyLocationAssetTask", Choose("loc1rep", 2));
            Assert.Equal("EmptyLocationAssetTask", Choose("loc2def", 2));
            // The pattern matches locdef with an empty digit group, and Success throws
            // FormatException for it.
            Assert.Throws<FormatException>(() => controller.Success("locdef", new System.Text.RegularExpressions.Regex(@"loc([\d]*)def"), out _));

            bool? finished = null;
            controller.LoadAssetsToScene(() => { }, ok => finished = ok);
            // With nothing queued on a new controller, loading reports success straight away.
            Assert.True(finished);
        }

        [Fact]
        public void LocationTasksLoadPreloadReloadAndUnload()
        {
            Bundle("loc0def", "a.txt");
            Bundle("loc1rep", "b.txt");
            LocalList("loc0def", "loc1rep");
            var load = new LoadLocationAssetsTask("loc0def");
            // The first Do loads the bundle but leaves the task unfinished. The second Do
            // completes it.
            load.Do();
            Assert.False(load.IsCompleted);
            Assert.True(Loader.IsAssetBundleLoaded("loc0def"));
            load.Do();
            Assert.True(load.IsCompleted);

            var preload = new PreloadLocationAssetTask("loc1rep");
            // A preload completes on its first Do without loading the bundle. Only DoPostAction
            // loads it.
            preload.Do();
            Assert.True(preload.IsCompleted);
            Assert.False(Loader.IsAssetBundleLoaded("loc1rep"));
            preload.DoPostAction();
            Assert.True(Loader.IsAssetBundleLoaded("loc1rep"));

            // Building this task already unloads loc1rep, which was loaded just above.
            var reload = new ReloadBundleAssetTask("loc1rep");
            Assert.False(Loader.IsAssetBundleLoaded("loc1rep"));
            reload.Do();
            // Like the load task, it needs two Do calls to complete.
            reload.Do();
            Assert.True(reload.IsCompleted);

            var unload = new UnloadLocationAssetTask("loc0def");
            unload.Do();
            Assert.True(unload.IsCompleted);
            Assert.False(Loader.IsAssetBundleLoaded("loc0def"));
        }
    }
}
