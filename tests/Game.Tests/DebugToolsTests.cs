/*
 * Checks the FPS counter's refresh and timing, the settings-driven switch for the game's own
 * logger and the engine's logger, and the single-instance rule of Debugboard. Frame timing is
 * driven by explicit host steps, and every log line is read back from Host.Logs.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DebugToolsTests : WorldTest
    {
        [Fact]
        public void FrameRateIsShownTwiceASecond()
        {
            TMP_Text text = null;
            Host.BuildScene(() =>
            {
                text = new GameObject("FPS").AddComponent<TextMeshProUGUI>();
                text.gameObject.AddComponent<FPSCounter>();
            });
            // The run covers 17 steps of 1/32 s.
            Host.Run(17 / 32f, 1 / 32f);
            Assert.Equal("", text.text);                  // nothing before half a second has passed
            Host.Step(1 / 32f);
            Assert.Equal("36", text.text);                // the start frame counts too
            Host.Run(0.5f, 1 / 32f);
            // The next half second at 1/32 s steps holds 16 frames, which shows as 32.
            Assert.Equal("32", text.text);
            Time.timeScale = 0.5f;                        // real time, not game time
            Host.Run(1, 1 / 64f);
            Assert.Equal("64", text.text);
        }

        [Fact]
        public void LogsFollowTheSettingsSwitch()
        {
            var settings = ScriptableObject.CreateInstance<GeneralSettings>();
            // The settings asset is loaded with logging switched off and then registered as the
            // resource the logger reads.
            JsonUtility.FromJsonOverwrite("{\"_logsEnabled\":false}", settings);
            Host.RegisterResource("GeneralSettings", settings);
            Log.Msg("quiet");
            Log.Error("quiet error");
            Debug.Log("engine");
            // With logging off, neither Log call is recorded; only the engine's Debug.Log is.
            Assert.Equal(new[] { (LogType.Log, "engine") }, Host.Logs);

            settings.LogsEnabled = true;
            Log.Msg("loud");
            Log.Error("loud error");
            // Log.Msg is recorded as a Log entry and Log.Error as an Error entry.
            Assert.Equal((LogType.Log, "loud"), Host.Logs[1]);
            Assert.Equal((LogType.Error, "loud error"), Host.Logs[2]);

            settings.LogsEnabled = false;                 // the switch silences the engine's logger too
            Debug.Log("engine again");
            Assert.Equal(3, Host.Logs.Count);
        }

        [Fact]
        public void DebugboardIsOnePerGame()
        {
            // Reading i twice returns the same board.
            var board = Debugboard.i;
            Assert.Same(board, Debugboard.i);
            var other = new GameObject("Other");
            var second = other.AddComponent<Debugboard>();
            Host.Step(1 / 30f);
            Assert.True(second == null);                  // the second board removes itself, not its object
            Assert.True(other != null);
            Assert.Same(board, Debugboard.i);

            // After the board's object is destroyed, i supplies a new, non-null board.
            Object.Destroy(board.gameObject);
            Host.Step(1 / 30f);
            Assert.NotSame(board, Debugboard.i);
            Assert.True(Debugboard.i != null);
        }
    }
}
