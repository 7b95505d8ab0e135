using System.Linq;
using Assets.Scripts.UI.Content.Dialogues;
using Core.Sound;
using UI.Content.Components;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : WorldTest
    {
        SoundManager _sound;
        readonly AudioClip _clip = new AudioClip { length = 0.2f };

        public SoundTests() => Host.BuildScene(() =>
        {
            _sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            _sound.Mixer = new AudioMixer();
        });

        AudioSource[] Sources => _sound.GetComponentsInChildren<AudioSource>(true);

        static UIOptionsWindow Options() => new GameObject("Options").AddComponent<UIOptionsWindow>();

        [Fact]
        public void ClickPlaysInTheUIGroupAndOptionsMuteIt()
        {
            Button button = null;
            Host.BuildScene("Lobby", () =>
            {
                button = new GameObject("Play").AddComponent<Button>();
                button.gameObject.AddComponent<UIButtonClickSound>().Button = button;
            });
            button.onClick.Invoke();
            var source = Assert.Single(Sources);
            Assert.Same(ResourceManager.GetGameSettings().Audio.ButonClick, source.clip);
            Assert.True(source.isPlaying);
            Assert.False(source.mute);

            Options().TurnFXVolume(false);
            Assert.True(source.mute);
            button.onClick.Invoke();
            Assert.Equal(2, Sources.Length);
            Assert.All(Sources, s => Assert.True(s.mute));
        }

        [Fact]
        public void MutingAGroupLeavesTheOthers()
        {
            var fx = _sound.PlaySound(_clip, Vector3.one, AudioGroup.FX, true, 0.5f, true);
            var music = _sound.PlaySound(_clip, Vector3.zero, AudioGroup.Ambient, true);
            Assert.Equal(Vector3.one, fx.transform.position);
            Assert.Equal((0.5f, 1f, true), (fx.volume, fx.spatialBlend, fx.loop));

            Options().TurnMusicVolume(false);
            Assert.True(music.mute);
            Assert.False(fx.mute);
            Assert.True(_sound.PlaySound(_clip, Vector3.zero, AudioGroup.Ambient).mute);

            Options().TurnMusicVolume(true);
            Assert.False(music.mute);
            Assert.False(_sound.PlaySound(_clip, Vector3.zero, AudioGroup.Ambient).mute);
        }

        [Fact]
        public void FinishedSourcesAreReused()
        {
            Assert.Null(_sound.PlaySound(null, Vector3.zero, AudioGroup.FX));
            var loop = _sound.PlaySound(_clip, Vector3.zero, AudioGroup.Ambient, true);
            var once = _sound.PlaySound(_clip, Vector3.zero, AudioGroup.FX);
            Assert.Equal(2, Sources.Length);

            Host.Run(0.3f);
            Assert.False(once.isPlaying);
            Assert.True(loop.isPlaying);
            _sound.ToggleMute(AudioGroup.FX, true);
            var next = _sound.PlaySound(_clip, Vector3.zero, AudioGroup.UI);
            Assert.Same(once, next);
            Assert.False(next.mute);                          // it now plays in the UI group
            Assert.Equal(2, Sources.Length);
        }

        [Fact]
        public void SceneChangeFadesTheMasterVolumeIn()
        {
            Host.RegisterScene("Lobby", () => new GameObject("LobbyRoot"));
            SceneLoader.Instance.LoadScene("Lobby");
            Host.Step(1 / 30f);
            Assert.Equal(-100f, _sound.MasterVolume);
            Host.Run(0.25f);
            Assert.InRange(_sound.MasterVolume, -99f, -1f);
            Host.Run(0.3f);
            Assert.Equal(0f, _sound.MasterVolume);
        }
    }
}
