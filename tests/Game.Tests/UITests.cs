using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Content.Components;
using Assets.Scripts.UI.Content.Dialogues;
using Core.Sound;
using Misc;
using TMPro;
using UI.Content;
using UI.Content.Components;
using UI.Content.Dialogues;
using UI.Content.Panels;
using UI.Core;
using UI.Core.Animation;
using UI.Core.Elements;
using UI.Core.Layers;
using UI.Core.Utilities;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UITests : SysTest
    {
        UICanvasController _ui;
        Image _blocker;
        UIDialogueLayer Dialogues => _ui.DialogueLayer;
        Transform Top => Dialogues.transform.GetChild(Dialogues.transform.childCount - 1);

        // An element prefab; `fade` adds a canvas-group fade taking that long in and out.
        static T Element<T>(string id = "default", bool opened = false, bool prevent = false, float fade = 0f) where T : UIElementBase
        {
            return Host.MakePrefab(() =>
            {
                var e = SysKit.Make<T>(typeof(T).Name).With("_explicitID", id).With("_openedInitially", opened)
                    .With("_preventAutoClose", prevent).With("SubElementPrefabs", new UIElementBase[0]).With("UIAnimations", new UIAnimation[0]);
                if (fade > 0)
                {
                    var anim = e.gameObject.AddComponent<UIAnimFade>();
                    anim.Data = ScriptableObject.CreateInstance<UITweenDataFade>();
                    anim.Data.FadeInDuration = anim.Data.FadeOutDuration = fade;
                    anim.CanvasGroups = new[] { e.gameObject.AddComponent<CanvasGroup>() };
                    anim.Images = new Image[0];
                    e.With("UIAnimations", new UIAnimation[] { anim });
                }
                return e.gameObject;
            }).GetComponent<T>();
        }

        // The main UI as its scene holds it: the sound manager, the canvas with both layers and the dialogue blocker.
        void BuildUI(string scene, params UIElementBase[] prefabs)
        {
            Host.RegisterScene("Lobby", () => { });
            Host.BuildScene(scene, () =>
            {
                _blocker = SysKit.Make<Image>("Blocker");
                SysKit.Make<SoundManager>("Sound").Mixer = new AudioMixer();
                var main = SysKit.Make<MainUI>("MainUI");
                _ui = main.Controller = SysKit.Make<UICanvasController>("Canvas", main.transform);
                _ui.PanelLayer = SysKit.Make<UIPanelLayer>("Panels", _ui.transform);
                _ui.DialogueLayer = SysKit.Make<UIDialogueLayer>("Dialogues", _ui.transform);
                _ui.PanelLayer.Prefabs = prefabs.Where(p => p is IUIPanel).ToList();
                Dialogues.Prefabs = prefabs.Where(p => p is IUIDialogue).ToList();
                _blocker.transform.SetParent(Dialogues.transform);
                Dialogues.Blocker = _blocker.gameObject.AddComponent<ImageFader>();
                Dialogues.Blocker.Images = new List<Image> { _blocker };
                Dialogues.BlockerBtn = _blocker.gameObject.AddComponent<Button>();
            });
        }

        void TapBlocker() => Dialogues.BlockerBtn.onClick.Invoke();

        [Fact]
        public void DialogueOpensOverTheBlockerAndClosesAfterItsAnimation()
        {
            var popup = Element<UIInfoPopup>(fade: 0.3f);
            var title = SysKit.Make<TMP_Text>("Title", popup.transform);
            popup.titleTextElement = title;
            var ok = SysKit.Make<Button>("Ok", popup.transform);
            ok.onClick.AddPersistentListener(popup, nameof(UIInfoPopup.OnAcceptButtonClick));
            BuildUI("Lobby", Element<TestPanel>(opened: true), popup);
            Assert.Equal(UIElementState.Opened, _ui.PanelLayer.Get<TestPanel>().State);

            var shown = _ui.OpenDialogue<UIInfoPopup>();
            shown.SetText("No More Levels", null);
            Assert.Equal("No More Levels", shown.titleTextElement.text);
            Assert.Equal(UIElementState.TransitionOpen, shown.State);
            Assert.True(_blocker.raycastTarget && Dialogues.BlockerActive);
            Assert.Same(shown.transform, Top);
            Host.Run(0.25f);
            Assert.Equal(UIElementState.TransitionOpen, shown.State);
            Host.Run(0.1f);
            Assert.Equal(UIElementState.Opened, shown.State);
            Assert.Equal(1f, shown.GetComponent<CanvasGroup>().alpha, 3);

            shown.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal(UIElementState.TransitionClose, shown.State);
            Host.Run(0.35f);
            Assert.Equal(UIElementState.Closed, shown.State);
            Assert.False(shown.gameObject.activeSelf);
            Assert.False(_blocker.raycastTarget || Dialogues.BlockerActive);

            // Opened at once while its close still runs, it stays open.
            _ui.OpenDialogue<UIInfoPopup>().Close();
            shown.Open(null, true);
            Host.Run(0.35f);
            Assert.True(shown.State == UIElementState.Opened && shown.gameObject.activeSelf);
        }

        [Fact]
        public void BlockerTapClosesTheTopDialogueUnlessItPreventsIt()
        {
            BuildUI("Lobby", Element<TestDialogue>(), Element<UIOptionsWindow>(), Element<UIInfoPopup>(prevent: true));
            var first = _ui.OpenDialogue<TestDialogue>();
            var second = _ui.OpenDialogue<UIOptionsWindow>();
            TapBlocker();
            Assert.Equal(UIElementState.TransitionClose, second.State);
            Assert.Equal(UIElementState.TransitionOpen, first.State);
            Assert.Same(first.transform, Top);

            var sticky = _ui.OpenDialogue<UIInfoPopup>();
            TapBlocker();
            Assert.Equal(UIElementState.TransitionOpen, sticky.State);
            Assert.Equal(UIElementState.TransitionOpen, first.State);

            sticky.Close(true);
            TapBlocker();
            Assert.Equal(UIElementState.TransitionClose, first.State);
        }

        [Fact]
        public void AFadeStopsTheRunningFadeOfEveryImage()
        {
            var go = new GameObject("Fader");
            go.SetActive(false);
            var fader = go.AddComponent<ImageFader>();
            fader.Images = new List<Image> { SysKit.Make<Image>("A"), SysKit.Make<Image>("B") };
            go.SetActive(true);
            fader.FadeOutDuration = 1f;
            fader.Fade(false);
            Host.Run(0.1f);
            fader.Fade(true);
            Host.Run(1f);
            Assert.All(fader.Images, i => Assert.Equal(1f, i.color.a));
            fader.Fade(false);
            Host.Run(0.1f);
            fader.FadeImmediate(true);
            Host.Run(1f);
            Assert.All(fader.Images, i => Assert.Equal(1f, i.color.a));
        }

        [Fact]
        public void BlockerLockStacksKeepItShownWithoutDialogues()
        {
            BuildUI("Lobby", Element<TestDialogue>());
            Dialogues.LockBlocker();
            Dialogues.LockBlocker();
            _ui.OpenDialogue<TestDialogue>().Close(true);
            Assert.True(_blocker.raycastTarget);
            Dialogues.UnlockBlocker();
            Assert.True(_blocker.raycastTarget);
            Dialogues.UnlockBlocker();
            Assert.False(_blocker.raycastTarget);

            Dialogues.UnlockBlocker();
            Dialogues.LockBlocker();
            _ui.OpenDialogue<TestDialogue>().Close(true);
            Assert.True(_blocker.raycastTarget);
        }

        [Fact]
        public void LayersFindElementsByTypeAndExplicitId()
        {
            BuildUI("Lobby", Element<TestPanel>(), Element<TestPanel>("shop"), Element<TestDialogue>());
            var shop = _ui.PanelLayer.Get<TestPanel>("shop");
            Assert.NotSame(shop, _ui.PanelLayer.Get<TestPanel>());
            Assert.Same(_ui.PanelLayer.Get<TestPanel>(), _ui.PanelLayer.Get<TestPanel>("default"));

            Assert.Same(shop, _ui.Open(typeof(TestPanel), "shop"));
            Assert.Equal(UIElementState.TransitionOpen, shop.State);
            Assert.IsType<TestDialogue>(_ui.Open(typeof(TestDialogue)));
            Assert.Same(shop, _ui.TryClose(typeof(TestPanel), "shop"));
            Assert.Null(_ui.Open(typeof(UIInfoPopup)));
            Assert.Null(_ui.TryClose(typeof(UIInfoPopup)));
            Assert.Throws<InvalidOperationException>(() => _ui.Open(typeof(TestPanel), "bank"));
        }

        [Fact]
        public void LinkedSubElementsCloseTogether()
        {
            var coins = Element<TestPanel>("coins");
            var dialogue = Element<TestDialogue>();
            dialogue.SubElementPrefabs = new UIElementBase[] { coins };
            BuildUI("Lobby", Element<TestPanel>(), coins, dialogue);
            var shown = _ui.OpenDialogue<TestDialogue>();
            var panel = _ui.PanelLayer.Get<TestPanel>("coins");
            Assert.Equal(UIElementState.TransitionOpen, panel.State);
            Assert.Equal(UIElementState.Closed, _ui.PanelLayer.Get<TestPanel>().State);

            panel.Close();
            Assert.Equal(UIElementState.TransitionClose, shown.State);
            Host.Run(0.6f);
            Assert.False(shown.gameObject.activeSelf || panel.gameObject.activeSelf);

            // Reopened, the link is made afresh, and closing the dialogue closes the panel too.
            _ui.OpenDialogue<TestDialogue>().Close();
            Assert.Equal(UIElementState.TransitionClose, panel.State);
            Assert.Single(panel.ConnectedElements);
        }

        [Fact]
        public void OptionsQuitInTheLobbyAndExitTheLevelElsewhere()
        {
            BuildUI("Lobby", Element<UIOptionsWindow>());
            _ui.OpenDialogue<UIOptionsWindow>().Quit();
            Assert.True(Host.QuitRequested);

            Host.QuitRequested = false;
            Host.RegisterScene("Level12", () => { });
            SceneLoader.Instance.LoadScene("Level12");
            Host.Step(SysKit.Dt);
            var options = _ui.OpenDialogue<UIOptionsWindow>();
            options.Quit();
            Assert.False(Host.QuitRequested);
            Assert.Equal(UIElementState.TransitionClose, options.State);
            Host.Step(SysKit.Dt);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void OptionsSoundTogglesMuteTheirGroupsAndClicksFollow()
        {
            BuildUI("Lobby", Element<UIOptionsWindow>());
            var options = _ui.OpenDialogue<UIOptionsWindow>();
            var sounds = SoundManager.Instance;
            var clip = new AudioClip { length = 5f };
            var music = sounds.PlaySound(clip, Vector3.zero, AudioGroup.Ambient, true);
            var button = SysKit.Make<Button>("Play");
            button.gameObject.SetActive(false);
            button.gameObject.AddComponent<UIClickSound>().With("Button", button).Clip = clip;
            button.gameObject.SetActive(true);

            options.TurnFXVolume(false);
            button.onClick.Invoke();
            Assert.True(sounds.GetComponentsInChildren<AudioSource>().Last().mute);
            Assert.True(sounds.PlaySound(clip, Vector3.zero, AudioGroup.FX).mute);
            Assert.False(music.mute);
            options.TurnMusicVolume(false);
            Assert.True(music.mute);
            options.TurnFXVolume(true);
            Assert.False(sounds.PlaySound(clip, Vector3.zero, AudioGroup.UI).mute);
        }

        [Fact]
        public void CallersOpenAndCloseTheirTargetsFromButtonsAndEnabling()
        {
            var dialogue = Element<TestDialogue>();
            var panel = Element<TestPanel>();
            BuildUI("Lobby", dialogue, panel);
            var go = new GameObject("Caller");
            go.SetActive(false);
            var caller = go.AddComponent<UICaller>();
            caller.OpenOnEnable = caller.CloseOnDisable = true;
            caller.TargetWindowPrefabs = new List<UIElementBase> { panel };
            go.SetActive(true);
            Assert.Equal(UIElementState.TransitionOpen, _ui.PanelLayer.Get<TestPanel>().State);
            go.SetActive(false);
            Assert.Equal(UIElementState.TransitionClose, _ui.PanelLayer.Get<TestPanel>().State);

            var button = SysKit.Make<Button>("Options");
            var windows = button.gameObject.AddComponent<WindowCaller>();
            windows.TargetWindowPrefab = dialogue;
            button.onClick.AddPersistentListener(windows, nameof(WindowCaller.OpenTargetWindow));
            button.gameObject.SetActive(false);
            button.gameObject.AddComponent<UIButtonClickSound>().Button = button;
            button.gameObject.AddComponent<ButtonClickOnce>().Button = button;
            button.gameObject.SetActive(true);
            button.onClick.Invoke();
            Assert.Equal(UIElementState.TransitionOpen, Dialogues.Get<TestDialogue>().State);
            Assert.False(button.interactable);
            Assert.Equal("ButtonClick", SoundManager.Instance.GetComponentInChildren<AudioSource>().clip.name);
            button.gameObject.SetActive(false);
            button.gameObject.SetActive(true);
            Assert.True(button.interactable);
            windows.CloseTargetWindow();
            Assert.Equal(UIElementState.TransitionClose, Dialogues.Get<TestDialogue>().State);
        }
    }
}
