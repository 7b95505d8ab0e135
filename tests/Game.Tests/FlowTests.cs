/*
 * Drives the game's player-facing flows end to end on a simulated host: boot, the intro video, the
 * lobby map, playing, winning, dying, restarting, saving and promo codes. Most tests first write a
 * save with SavedBefore, which edits the live ProgressData, saves it and starts a fresh run
 * through ProgressRulesTests.NextStart. They then build the boot scene and advance time with
 * Host.Run or Host.Step before asserting on open UI elements, the active scene and
 * LevelController. Lobby, Play and Win chain into the usual path from boot to a finished level.
 * ReadBack re-reads the save after another fresh start, so its asserts see what was persisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Sound;
using GameEngine.Events;
using MongoDB.Bson;
using MongoDB.Driver;
using TMPro;
using UI.Content.Components.Gameplay;
using UI.Content.Dialogues;
using UI.Content.Panels;
using UI.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Video;
using Xunit;
using State = LevelController.State;

namespace Game.Tests
{
    /// <summary>The game's flows, each from where the engine or a caller starts it, on the scenes of the example (example/Scenes.cs).</summary>
    public class FlowTests : WorldTest
    {
        /// <summary>
        /// One frame at 30 fps, the target frame rate the boot test asserts.
        /// </summary>
        const float Frame = 1 / 30f;
        /// <summary>
        /// These expression-bodied accessors are re-evaluated on every use, so they follow the
        /// singletons and scene that a fresh start or scene load replaces.
        /// </summary>
        static LevelController Map => LevelController.Instance;
        static ProgressData Saved => UserDataController.Instance.Progress;
        static string SavePath => Path.Combine(Application.persistentDataPath, UserDataController.SAVE_FILENAME);
        static string Scene => SceneManager.GetActiveScene().name;

        // A save left by an earlier run, then a new run of the game over it.
        static void SavedBefore(Action<ProgressData> progress)
        {
            // The callback edits the in-memory save before SaveAll writes it. NextStart then
            // begins a new run, so the next Boot reads that file.
            progress(Saved);
            UserDataController.Instance.SaveAll(true);
            ProgressRulesTests.NextStart();
        }

        /// <summary>
        /// A watched intro makes Boot skip the video and open the lobby, as
        /// TheIntroPlaysOnceThenTheLobbyOpens shows.
        /// </summary>
        static void Watched(ProgressData p) => p.WatchedVideo.Add("IntroVideo");

        static void Completed(ProgressData p, params int[] ids) =>
            p.Levels.AddRange(ids.Select(id => new LevelProgress { Id = id, Complete = true }));

        /// <summary>
        /// Setup must run before BuildBoot; promoData is passed through unchanged.
        /// </summary>
        static Scenes.Boot Boot(string promoData = "none")
        {
            Scenes.Setup(promoData: promoData);
            return Scenes.BuildBoot();
        }

        /// <summary>
        /// Returns null when no element of type T is open, which the Assert.Null checks rely on.
        /// </summary>
        static T Open<T>() where T : UIElementBase => Scenes.OpenElements().OfType<T>().FirstOrDefault();

        // Boot with the intro already watched: the lobby panel is open once this returns.
        static UIMainLobbyPanel Lobby(Action<ProgressData> progress = null)
        {
            // Watched is applied before the caller's edits; the null-conditional call makes the
            // extra progress optional.
            SavedBefore(p => { Watched(p); progress?.Invoke(p); });
            Boot();
            // Half a second lets the boot finish loading the lobby before the panel is looked up.
            Host.Run(0.5f);
            return Open<UIMainLobbyPanel>();
        }

        /// <summary>
        /// Inserts one unused code document into the promocodes collection of the promo server, for
        /// the promo window to fetch.
        /// </summary>
        static void Seed(string code) =>
            MongoServer.Seed(Scenes.PromoServer, "dragon", "promocodes", new[] { new BsonDocument { { "code", code }, { "used", false } } });

        static void Play()
        {
            // Click returns false for a button that can't be clicked (see the locked Level3
            // below), so the assert checks that Play was accepted.
            Assert.True(Scenes.Click("Play"));
            Host.Run(0.5f);
        }

        /// <summary>
        /// Registers itself on construction and records event types in arrival order. Tests create
        /// it just before the step under test, so earlier events such as the lobby's own are not
        /// captured.
        /// </summary>
        class Recorder : EventListener<InGameEvent>
        {
            public readonly List<InGameEvent.EventTypes> Events = new List<InGameEvent.EventTypes>();
            public Recorder() => EventRegister.EventStartListening(this);
            public void OnEvent(InGameEvent e) => Events.Add(e.EventType);
        }

        [Fact]
        public void BootAppliesTheSaveLoadsTheLobbyAndFadesTheSoundIn()
        {
            SavedBefore(p => Completed(p, 1, 2, 3));
            var boot = Boot();
            // After one frame the save has been applied and the lobby is active, but the volume
            // has not started to rise.
            Host.Step(Frame);

            Assert.Equal(30, Application.targetFrameRate);
            // With levels 1 to 3 completed, the third level of the first group is complete and the
            // first level of the next group is available.
            Assert.Equal((State.Complete, State.Available), (Map.GetLevel(0, 0, 2).State, Map.GetLevel(0, 1, 0).State));
            Assert.Equal("Lobby", Scene);
            // The fade starts at -100 dB, is partway up at 0.25 s, and reaches 0 dB by 0.55 s.
            Assert.Equal(-100f, boot.Sound.MasterVolume);
            Host.Run(0.25f);
            Assert.InRange(boot.Sound.MasterVolume, -99f, -1f);
            Host.Run(0.3f);
            Assert.Equal(0f, boot.Sound.MasterVolume);
        }

        [Fact]
        public void TheIntroPlaysOnceThenTheLobbyOpens()
        {
            // No save was written first, so the intro has not been watched.
            Boot();
            Host.Run(0.2f);
            var video = Open<UIVideoDialogue>();
            var player = video.GetComponent<VideoPlayer>();
            Assert.Equal((true, "IntroVideo"), (player.isPlaying, player.clip.name));
            Assert.NotNull(Scenes.Button("Skip"));
            Assert.Null(Open<UIMainLobbyPanel>());
            // The intro is recorded only once the clip ends, not when it starts.
            Assert.Empty(Saved.WatchedVideo);

            // Runs one second past the clip's length so that its end is handled.
            Host.Run((float)player.clip.length + 1f);
            Assert.NotNull(Open<UIMainLobbyPanel>());
            Assert.Null(Open<UIVideoDialogue>());

            // A fresh start proves the watched flag reached the save file; the second boot then
            // skips the video.
            ProgressRulesTests.NextStart();
            Assert.Contains("IntroVideo", Saved.WatchedVideo);
            Boot();
            Host.Run(0.2f);
            Assert.NotNull(Open<UIMainLobbyPanel>());
            Assert.Null(Open<UIVideoDialogue>());
        }

        [Fact]
        public void AnErrorInTheNextClipFinishesOnlyThatClip()
        {
            Boot();
            Host.Run(0.2f);
            var video = Open<UIVideoDialogue>();
            var player = video.GetComponent<VideoPlayer>();
            var finished = new List<string>();
            // After playing out, the first clip's callback receives False. The error raised while
            // the second clip is open reaches only the second callback, as True.
            video.OpenVideoClip("IntroVideo", true, false, error => finished.Add("first " + error));
            Host.Run((float)player.clip.length + 1f);
            video.OpenVideoClip("IntroVideo", true, false, error => finished.Add("second " + error));
            // A C# event can be raised only from inside its declaring class, so the handler
            // delegate is read from the private field and invoked directly to fake a decode error.
            var raise = (VideoPlayer.ErrorEventHandler)typeof(VideoPlayer).GetField("errorReceived",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player);
            raise(player, "cannot decode");
            Assert.Equal(new[] { "first False", "second True" }, finished);
        }

        [Fact]
        public void AnIntroClipThatFailsToLoadOpensTheLobbyWithoutSaving()
        {
            // The copy holds only the JSON files, so the settings load but the intro clip does
            // not. The finally block restores the shipped path even if the boot throws.
            var shipped = Host.ResourcesPath;
            var resources = Directory.CreateDirectory(Path.Combine(Host.PersistentDataPath, "res")).FullName;
            foreach (var file in Directory.GetFiles(shipped, "*.json"))
                File.Copy(file, Path.Combine(resources, Path.GetFileName(file)));
            Host.ResourcesPath = resources; // the same settings without Video/IntroVideo
            try
            {
                Boot();
                Host.Run(1f);
            }
            finally { Host.ResourcesPath = shipped; }

            Assert.NotNull(Open<UIMainLobbyPanel>());
            Assert.Null(Open<UIVideoDialogue>());
            // A clip that fails to load still leads to the lobby but does not mark the intro as
            // watched.
            Assert.Empty(Saved.WatchedVideo);
        }

        static ProgressData ReadBack()
        {
            // A fresh start reloads progress from the file, so callers check persisted values
            // rather than in-memory ones.
            ProgressRulesTests.NextStart();
            return Saved;
        }

        [Fact]
        public void TheLobbyMapShowsTheSystemAndSelectsOnlyOpenLevels()
        {
            // Levels 1 to 3 and 11 are complete and the current planet is 1, so the map should
            // open on the second planet.
            var lobby = Lobby(p => { Completed(p, 1, 2, 3, 11); p.CurrPlanetNum = 1; });

            var views = lobby.GetComponentsInChildren<UIPlanetView>();
            // Six planet views; only the first shows the flag. The second is drawn white and the
            // third uses its inactive color.
            Assert.Equal(6, views.Length);
            Assert.Equal((true, false), (views[0].Flag.activeSelf, views[1].Flag.activeSelf));
            Assert.Equal((Color.white, views[2].InactiveColor), (views[1].PlanetImage.color, views[2].PlanetImage.color));
            // The scroll snaps to page 1, the saved CurrPlanetNum.
            Assert.Equal(1, lobby.GetComponentInChildren<ScrollSnap>().CurrentPage());
            var levels = lobby.GetComponentsInChildren<UILevel>();
            // Only the current planet's levels 11 to 13 are listed; 11 uses the completed sprite
            // and the other two the default one.
            Assert.Equal(new[] { 11, 12, 13 }, levels.Select(l => l.Origin.Id));
            Assert.Equal(new[] { "LevelCompleted", "LevelDefault", "LevelDefault" }, levels.Select(l => l.GetComponent<Image>().sprite.name));

            // Level2 (id 12) is open, so selecting it sets CurrLevelId. Level3 is locked, so the
            // click is refused and the selection stays at 12.
            Assert.True(Scenes.Click("Level2"));
            Assert.Equal(12, Map.CurrLevelId);
            Assert.False(Scenes.Click("Level3"));
            Assert.Equal(12, Map.CurrLevelId);
            // The Promocodes button stays hidden while no code is stored; it shows after one is
            // added and the lobby reopens.
            Assert.False(Scenes.Find("Promocodes").activeSelf);

            var levelContainer = lobby.GetComponentInChildren<UILevelContainer>();
            // Filling with one level while three views exist leaves only Level13 in the container.
            levelContainer.Fill(new[] { Map.GetLevel(0, 1, 2) }); // fewer levels than views
            Assert.Equal("Level13", levelContainer.GetAllItems().Keys.Single());
            var planet = lobby.GetComponentInChildren<UIPlanet>();
            planet.Origin = planet.Origin;
            lobby.GetComponentInChildren<UIPlanetContainer>().elementsRoot = SysKit.Make<RectTransform>("Content", planet.transform.parent);

            Saved.Promocodes.Add(new ProgressData.Promocode { Code = "X", PlanetNumber = 0 });
            // Closing and reopening the lobby rebuilds all six planet views from the current save.
            lobby.Close();
            Host.Run(0.5f);
            Assert.Equal(1, planet.transform.childCount);
            Get.MainUI.OpenPanel<UIMainLobbyPanel>();
            Host.Run(0.1f);
            Assert.Equal(6, lobby.GetComponentsInChildren<UIPlanetView>().Length);
            Assert.True(Scenes.Find("Promocodes").activeSelf);
            // The level picked earlier is persisted as the last level entered from the lobby.
            Assert.Equal(12, ReadBack().LastEnterLobbyLevelId);
        }

        [Fact]
        public void PlayLoadsTheLevelAndStartsItUnderTheKeptController()
        {
            // With level 1 complete and CurrLevelNum 1, Play loads the second level's scene.
            Lobby(p => { Completed(p, 1); p.CurrLevelNum = 1; });
            // Created after the lobby loads, so it sees only the events from Play.
            var events = new Recorder();
            Play();

            Assert.Equal("Level2", Scene);
            Assert.Equal(new[] { InGameEvent.EventTypes.LevelStarted }, events.Events);
            Assert.True(Map.LevelStarted);
            Assert.Equal("Level: 2", Scenes.Find("LevelNumber").GetComponent<TMP_Text>().text);
            // GameController's player is the Character on the scene's Player object.
            Assert.Same(Scenes.Find("Player").GetComponent<MoreMountains.CorgiEngine.Character>(), GameController.Instance.GetPlayer());
            // An enemy added at x = 5 after the level starts stays active after 0.2 s.
            var enemy = new GameObject("Enemy").AddComponent<MoreMountains.CorgiEngine.Character>();
            enemy.transform.position = new Vector3(5f, 0f);
            Host.Run(0.2f);
            Assert.True(enemy.gameObject.activeSelf); // within the kept controller's wake distance
        }

        [Fact]
        public void PlayPastThePlayableLimitSaysNoMoreLevels()
        {
            // All three levels of the second planet are done, which passes the playable limit.
            Lobby(p => { Completed(p, 1, 2, 3); p.CurrPlanetNum = 1; });
            Assert.False(Map.CanPlayCurrentLevel());
            // The Play button still accepts the click, but the scene stays in the lobby and a
            // popup opens instead of a level.
            Assert.True(Scenes.Click("Play"));
            Host.Run(0.5f);

            Assert.Equal("Lobby", Scene);
            Assert.Equal("No More Levels", Open<UIInfoPopup>().titleTextElement.text);
        }

        static void Win()
        {
            // Moving the player onto the exit wins the level. The victory dialogue is absent at
            // 0.2 s and open after another 2.5 s.
            Assert.True(Scenes.Move("Player", Scenes.ExitPosition.x, Scenes.ExitPosition.y));
            Host.Run(0.2f);
            Assert.Null(Open<UILevelVictoryDialogue>()); // the victory pause
            Host.Run(2.5f);
        }

        [Fact]
        public void WinningSavesTheLevelOpensTheNextAndContinueGoesBackToTheLobby()
        {
            Lobby(p => { Completed(p, 1); p.CurrLevelNum = 1; });
            Play();
            var events = new Recorder();
            Win();

            Assert.Contains(InGameEvent.EventTypes.LevelComplete, events.Events);
            Assert.NotNull(Open<UILevelVictoryDialogue>());
            // Press returns false here because input is locked while the dialogue shows.
            Assert.False(Scenes.Press("Jump")); // input locked: the touch controls are hidden
            // Winning level 2 moves CurrLevelId to 3 and unlocks the third level.
            Assert.Equal((3, State.Available), (Map.CurrLevelId, Map.GetLevel(0, 0, 2).State));
            // A sound played during the victory comes back muted.
            Assert.True(SoundManager.Instance.PlaySound(new AudioClip(), Vector3.zero, AudioGroup.FX).mute);

            Assert.True(Scenes.Click("Continue"));
            Host.Run(1f);
            Assert.Equal("Lobby", Scene);
            Assert.NotNull(Open<UIMainLobbyPanel>());
            // A fresh start proves the completion of level 2 reached the save file.
            Assert.True(ReadBack().Levels.Single(l => l.Id == 2).Complete);
        }

        [Fact]
        public void WinningThePromoPlanetsLastLevelShowsThePromoCodeBeforeTheVictory()
        {
            // Levels 1 and 2 are done and CurrLevelNum is 2, so Play starts the promo planet's
            // last level.
            Lobby(p => { Completed(p, 1, 2); p.CurrLevelNum = 2; });
            Seed("P-1");
            Play();
            Win();

            var window = Open<UIPromocodeWindow>();
            Assert.Null(Open<UILevelVictoryDialogue>());
            Assert.Equal("P-1", window.PromocodeText.text);
            window.Close();
            Host.Run(1f);
            Assert.NotNull(Open<UILevelVictoryDialogue>());
            // After the promo window closes, the victory opens and the current level moves to 11,
            // the next planet's first.
            Assert.Equal(11, Map.CurrLevelId);
        }

        [Fact]
        public void DyingFailsTheLevelAndExitGoesBackToTheLobby()
        {
            Lobby();
            Play();
            var events = new Recorder();
            // The acid position kills the player; three seconds cover the death and the defeat
            // dialogue.
            Scenes.Move("Player", Scenes.AcidPosition.x, Scenes.AcidPosition.y);
            Host.Run(3f);

            Assert.Contains(InGameEvent.EventTypes.LevelFailed, events.Events);
            Assert.NotNull(Open<UILevelDefeatDialogue>());
            Assert.False(Scenes.Press("Jump"));
            // A failed level stays Available and is not marked complete.
            Assert.Equal(State.Available, Map.GetLevel(0, 0, 0).State);

            Assert.True(Scenes.Click("Exit"));
            Host.Run(1f);
            Assert.Equal("Lobby", Scene);
            Assert.NotNull(Open<UIMainLobbyPanel>());
        }

        [Fact]
        public void RestartReloadsTheLevelAndNextGoesOnUntilTheLimit()
        {
            Lobby(p => { Completed(p, 1); p.CurrLevelNum = 1; });
            Play();
            var events = new Recorder();

            // Restart reloads the same scene, so PrevSceneName equals the current one and exactly
            // one LevelStarted is recorded.
            GameController.Instance.RestartLevel();
            Host.Run(0.5f);
            Assert.Equal(("Level2", "Level2"), (Scene, SceneLoader.Instance.PrevSceneName));
            Assert.Equal(new[] { InGameEvent.EventTypes.LevelStarted }, events.Events);

            // Each NextLevel needs the current level completed first. From Level2 it goes to
            // Level3; past the playable limit it returns to the lobby.
            Map.CompleteLevel();
            GameController.Instance.NextLevel();
            Host.Run(0.5f);
            Assert.Equal("Level3", Scene);
            Assert.Equal(2, events.Events.Count);

            Map.CompleteLevel();
            GameController.Instance.NextLevel();
            Host.Run(0.5f);
            Assert.Equal("Lobby", Scene);
        }

        [Fact]
        public void ProgressIsSavedEncryptedReadBackAndResetByTheButton()
        {
            // The file on disk does not contain the plain "Levels" key; decrypting it gives JSON
            // that does.
            UserDataController.Instance.SaveLevelProgress(new LevelProgress { Id = 1, Complete = true, Time = 4 });
            var text = File.ReadAllText(SavePath);
            Assert.DoesNotContain("Levels", text);
            Assert.Contains("\"Levels\"", EncryptStringSample.StringCipher.Decrypt(text, "SAVE_ENCRYPTION_KEY"));
            // The level's time of 4 round-trips through the encrypted file.
            Assert.Equal(4f, ReadBack().Levels.Single(l => l.Id == 1).Time);

            Lobby(p => { Completed(p, 1, 2); p.CurrLevelNum = 2; });
            // Reset makes level 1 current and available, locks level 2, and empties both the saved
            // levels and the watched videos.
            Assert.True(Scenes.Click("Reset"));

            Assert.Equal((1, State.Available, State.Locked), (Map.CurrLevelId, Map.GetLevel(0, 0, 0).State, Map.GetLevel(0, 0, 1).State));
            Assert.Contains("[Level1* Play Reset]", Scenes.Look()); // the lobby follows on its own page
            var fresh = ReadBack();
            Assert.Empty(fresh.Levels);
            Assert.Empty(fresh.WatchedVideo);
        }

        static UIPromocodeWindow OpenPromocodeWindow()
        {
            // Opens the dialogue directly and allows 0.2 s for the code request to finish.
            var window = Get.MainUI.OpenDialogue<UIPromocodeWindow>();
            Host.Run(0.2f);
            return window;
        }

        [Fact]
        public void ThePromoWindowGetsACodeStoresItAndTheLobbyListsIt()
        {
            Lobby(p => { Completed(p, 1, 2, 3); p.CurrPlanetNum = 1; });
            Seed("P-7");

            // The window shows the seeded code and stores it with planet number 1, the current
            // planet.
            Assert.Equal("P-7", OpenPromocodeWindow().PromocodeText.text);
            var stored = Assert.Single(Saved.Promocodes);
            Assert.Equal(("P-7", 1), (stored.Code, stored.PlanetNumber));

            // After a fresh start, the lobby's Promocodes dialogue lists the stored code.
            ProgressRulesTests.NextStart();
            Boot();
            Host.Run(0.5f);
            Assert.True(Scenes.Click("Promocodes"));
            Host.Run(0.5f);
            Assert.Equal(new[] { "P-7" }, Open<UIBaseDialogue>().GetComponentsInChildren<PromocodeView>().Select(v => v.Text.text));
        }

        [Fact]
        public void ThePromoWindowShowsTheStoredCodeAndOfflineAsksNothing()
        {
            // A stored code is shown as it is, and the seeded P-9 is never fetched.
            Lobby(p => p.Promocodes.Add(new ProgressData.Promocode { Code = "OLD", PlanetNumber = 0 }));
            Seed("P-9");

            var window = OpenPromocodeWindow();
            Assert.Equal("OLD", window.PromocodeText.text);
            Assert.Single(Saved.Promocodes); // shown without a request
            window.Close();
            Host.Run(0.5f);

            Saved.Promocodes.Clear();
            // With no network, the window shows a message starting with "Cannot access" and stores
            // nothing.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.StartsWith("Cannot access", OpenPromocodeWindow().PromocodeText.text);
            Assert.Empty(Saved.Promocodes); // no request went out
        }
    }
}
