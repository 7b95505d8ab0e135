/*
 * Shows a boss health bar during a boss fight. BossStart finds the scene's BossArea, takes its
 * boss as Origin and caches the boss's Health. While the fight runs, Update feeds the slider every
 * frame. BossEnd, or a missing Origin, hides the panel.
 */
using GameEngine.Events;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
    public class UIBossPanel : UIObject<Character>, EventListener<LevelEvent>
    {
        public RectTransform Root;
        public Slider HealthSlider;

        private bool _bossActive;
        private Health _bossHealth;

        private void Awake()
        {
            // Registration spans Awake to OnDestroy rather than enable to disable.
            EventRegister.EventStartListening(this);
        }

        private void OnDestroy()
        {
            EventRegister.EventStopListening(this);
        }

        private void Update()
        {
            if (Origin == null)
            {
                SetPanelActive(false);
                return;
            }

            if (_bossActive)
            {
                RefreshState();
            }
        }

        private void SetPanelActive(bool active)
        {
            // Skips SetActive when the panel is already in the requested state.
            if (Root.gameObject.activeSelf == active)
            {
                return;
            }

            Root.gameObject.SetActive(active);
        }

        private void RefreshState()
        {
            // Health is divided by 100, so 75 health gives 0.75; the slider clamps the result to
            // its own range.
            HealthSlider.value = _bossHealth.CurrentHealth / 100f;
        }

        public void OnEvent(LevelEvent e)
        {
            if (e.EventType == LevelEvent.EventTypes.BossStart)
            {
                BossArea bossArea = FindObjectOfType<BossArea>();
                Origin = bossArea.Boss;
                _bossHealth = Origin.GetComponent<Health>();
                _bossActive = true;
                SetPanelActive(true);
            }

            if (e.EventType == LevelEvent.EventTypes.BossEnd)
            {
                _bossActive = false;
                SetPanelActive(false);
            }
        }
    }
}
