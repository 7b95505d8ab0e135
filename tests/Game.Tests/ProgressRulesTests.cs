using System;
using System.IO;
using Game.Controllers;
using MongoDB.Bson;
using MongoDB.Driver;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = LevelController.State;

namespace Game.Tests
{
    /// <summary>The rules under the game's flows: the level map and its unlock chain, the save file, the scene loader, the promo server.</summary>
    public class ProgressRulesTests : WorldTest
    {
        static LevelController Map => LevelController.Instance;
        static string SavePath => Path.Combine(Application.persistentDataPath, UserDataController.SAVE_FILENAME);

        static void Complete(params int[] ids)
        {
            foreach (var id in ids)
                UserDataController.Instance.Progress.Levels.Add(new LevelProgress { Id = id, Complete = true });
        }

        // A new run of the game over the same save folder.
        internal static void NextStart()
        {
            var folder = Host.PersistentDataPath;
            TestWorld.Reset();
            Host.PersistentDataPath = folder;
        }

        static State StateOf(int system, int planet, int level) => Map.GetLevel(system, planet, level).State;

        [Fact]
        public void CompletingLevelsOpensTheNextLevelThenPlanetThenSystemUntilNoPlanetIsLeft()
        {
            ResourceManager.GetGameSettings().PlayableLevelLimit = 1000;
            Map.HandleSavedData(UserDataController.Instance.Progress);
            Assert.Equal((State.Available, State.Locked, State.Locked), (StateOf(0, 0, 0), StateOf(0, 0, 1), StateOf(0, 1, 0)));
            Assert.Equal(State.Locked, Map.GetLevel(1, 0, 0).State);

            Map.CompleteLevel();
            Assert.Equal((2, State.Complete, State.Available), (Map.CurrLevelId, StateOf(0, 0, 0), StateOf(0, 0, 1)));
            Map.CompleteLevel();
            Map.CompleteLevel();
            Assert.Equal((11, State.Complete, State.Available), (Map.CurrLevelId, Map.CurrentPlanetSystem.Planets[0].State, StateOf(0, 1, 0)));

            for (int i = 3; i < 18; i++) Map.CompleteLevel();
            Assert.Equal((101, State.Complete, State.Available), (Map.CurrLevelId, Map.GetLevel(0, 5, 2).ParentPlanet.ParentSystem.State, StateOf(1, 0, 0)));

            for (int i = 18; i < 35; i++) Map.CompleteLevel();
            Assert.Equal(153, Map.CurrLevelId);
            Assert.Throws<NotSupportedException>(() => Map.CompleteLevel());
        }

        [Fact]
        public void SavedCompletionsRebuildTheChainAndOnlyOpenLevelsCanBeSelected()
        {
            Complete(1, 2, 3, 11);
            Map.HandleSavedData(UserDataController.Instance.Progress);
            Assert.Equal((State.Complete, State.Available, State.Locked, State.Locked), (StateOf(0, 1, 0), StateOf(0, 1, 1), StateOf(0, 1, 2), StateOf(0, 2, 0)));
            Assert.Equal(12, Map.AvailLevellId);
            Assert.Same(Map.GetLevel(0, 1, 2), Map.GetLevel(13));

            Assert.False(Map.SelectLevel(13));
            Assert.False(Map.SelectLevel(0, 9, 0));
            Assert.Equal(1, Map.CurrLevelId);
            Assert.True(Map.SelectLevel(12));
            Assert.Equal((0, 1, 1), (Map.CurrPlanetSystemNum, Map.CurrPlanetNum, Map.CurrLevelNum));

            for (int p = 0; p < 6; p++) Complete(p * 10 + 1, p * 10 + 2, p * 10 + 3);
            Map.HandleSavedData(UserDataController.Instance.Progress);
            Assert.Equal((State.Complete, State.Available, State.Locked), (Map.CurrentPlanetSystem.State, StateOf(1, 0, 0), StateOf(1, 0, 1)));
        }

        [Fact]
        public void PlayStopsAtThePlayableLimit()
        {
            var settings = ResourceManager.GetGameSettings();
            Complete(1);
            Map.HandleSavedData(UserDataController.Instance.Progress);
            Map.SelectLevel(2);
            settings.PlayableLevelLimit = 2;
            Assert.True(Map.CanPlayCurrentLevel());

            Map.CompleteLevel(); // the last playable level: the chain stays on it
            Assert.Equal((2, State.Complete, State.Locked), (Map.CurrLevelId, StateOf(0, 0, 1), StateOf(0, 0, 2)));

            settings.PlayableLevelLimit = 1;
            Assert.False(Map.CanPlayCurrentLevel());
        }

        [Fact]
        public void ABrokenSaveFileFallsBackToAFreshSave()
        {
            File.WriteAllText(SavePath, "not a save");
            var data = UserDataController.Instance;
            Assert.True(data.IsReady);
            Assert.Empty(data.Progress.Levels);
            Assert.Contains(Host.Logs, l => l.type == LogType.Error && l.message.Contains("Cant parse json"));
        }

        [Fact]
        public void SaveAllIsSkippedWhileBundlesLoadOrASaveRuns()
        {
            var data = UserDataController.Instance;
            AssetBundlesLoader.Instance.SaveDownloadedBundleList("{\"levels\":{\"v\":1,\"size\":10,\"hash\":\"7\"}}");
            AssetBundlesLoader.Instance.LoadAssetBundle("levels");
            Assert.True(AssetBundlesLoader.Instance.HasLoadingBundles);
            data.SaveAll();
            Assert.False(File.Exists(SavePath));

            Host.Step(1 / 30f); // the request ends in a network error: no server here
            Assert.False(AssetBundlesLoader.Instance.HasLoadingBundles);
            // a save asked for while one is being written (from a listener, say)
            var busy = typeof(UserDataController).GetField("_busy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            busy.SetValue(data, true);
            data.SaveAll();
            Assert.False(File.Exists(SavePath));

            busy.SetValue(data, false);
            data.SaveAll();
            Assert.True(File.Exists(SavePath));

            // a write that fails (the file cannot be made) does not stop later saves
            File.Delete(SavePath);
            Directory.CreateDirectory(SavePath);
            Assert.Throws<UnauthorizedAccessException>(() => data.SaveAll());
            Directory.Delete(SavePath);
            data.SaveAll();
            Assert.True(File.Exists(SavePath));
        }

        [Fact]
        public void SaveLevelProgressUpdatesTheEntryInPlaceAndSaves()
        {
            var data = UserDataController.Instance;
            data.SaveLevelProgress(new LevelProgress { Id = 12, Num = 1, Time = 5 });
            var entry = data.GetLevelProgress(12);
            data.SaveLevelProgress(new LevelProgress { Id = 12, Num = 1, Time = 3, Complete = true });

            Assert.Same(entry, Assert.Single(data.Progress.Levels));
            Assert.Equal((true, 3f), (entry.Complete, entry.Time));
            Assert.Throws<ArgumentNullException>(() => data.SaveLevelProgress(null));

            NextStart();
            var read = Assert.Single(UserDataController.Instance.Progress.Levels);
            Assert.Equal((12, true, 3f), (read.Id, read.Complete, read.Time));
        }

        [Fact]
        public void TheSceneLoaderDropsASecondLoadWhileOneRuns()
        {
            int changes = 0, builtB = 0;
            Host.RegisterScene("A", () => new GameObject("a"));
            Host.RegisterScene("B", () => builtB++);
            Core.Sound.SoundManager.Instance.Mixer = new UnityEngine.Audio.AudioMixer();
            SceneLoader.Instance.OnSceneWasChanged += () => changes++;

            SceneLoader.Instance.LoadScene("A");
            SceneLoader.Instance.LoadScene("B");
            Assert.True(SceneLoader.Instance.Loading);
            Host.Step(1 / 30f);

            Assert.Equal(("A", "A", 1, false), (SceneManager.GetActiveScene().name, SceneLoader.Instance.CurrSceneName, changes, SceneLoader.Instance.Loading));
            Assert.Equal(0, builtB);

            SceneLoader.Instance.LoadScene("B");
            Host.Step(1 / 30f);
            Assert.Equal(("B", "A", 2), (SceneManager.GetActiveScene().name, SceneLoader.Instance.PrevSceneName, changes));
        }

        [Fact]
        public void ThePromoServerGivesEachCodeOnceAndTheCodeIsStoredForThePlanet()
        {
            MongoDBController.Instance.ConnectionString = Scenes.PromoServer; // this machine
            MongoServer.Seed(Scenes.PromoServer, "dragon", "promocodes", new[]
            {
                new BsonDocument { { "code", "USED-1" }, { "used", true } },
                new BsonDocument { { "code", "FREE-1" }, { "used", false } },
            });
            Complete(1, 2, 3);
            Map.HandleSavedData(UserDataController.Instance.Progress);
            Map.SelectLevel(11);

            string answer = "none";
            PromocodesController.Instance.RequestPromocode(c => answer = c);
            Assert.Equal(("FREE-1", "FREE-1"), (answer, PromocodesController.Instance.CurrentPromocode));
            var stored = Assert.Single(UserDataController.Instance.Progress.Promocodes);
            Assert.Equal(("FREE-1", 1), (stored.Code, stored.PlanetNumber));
            Assert.True(File.Exists(SavePath));

            PromocodesController.Instance.RequestPromocode(c => answer = c);
            Assert.Null(answer);
            Assert.Null(PromocodesController.Instance.CurrentPromocode);
            Assert.Single(UserDataController.Instance.Progress.Promocodes);
        }
    }
}
