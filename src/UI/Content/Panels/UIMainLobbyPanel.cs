/*
 * Main lobby panel built around a scroll-snap pager of the current planet system's planets, the
 * level list of the planet on the current page, a play button and a promocodes button. Opening
 * fills the planets, jumps to the current planet's page, stores the lobby level id when it has
 * changed, and listens for game events until the panel closes. Page changes pick the current
 * planet, enable play unless that planet is locked, and refill the level list. Level clicks only
 * select a level in LevelController; play loads and starts the current level.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameEngine.Events;
using UI.Content.Dialogues;
using UI.Core;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;
using UnityEngine;

namespace UI.Content.Panels
{
    public class UIMainLobbyPanel : Core.UIBasePanel,
        EventListener<GameEvent>
    {
        [SerializeField]
        private Image _background;

        [SerializeField]
        private Button _playButton;

        [SerializeField]
        private UIPlanetContainer _container;

        [SerializeField]
        private UILevelContainer _levelContainer;

        [SerializeField]
        private ScrollSnap _scrollSnap;

        [SerializeField]
        private RectTransform _promocodesBtn;

        public UnityEvent OnBeginDrag;

        /// <summary>
        /// Planet on the page last shown, set by page changes and by a progress reset.
        /// </summary>
        private LevelController.Planet _currentPlanet;

        protected override void VAwake()
        {
            base.VAwake();
            
            _playButton.onClick.AddListener(OnPlayButtonClick);
            _levelContainer.OnSelectLevel += _levelContainer_OnSelectLevel;

            _scrollSnap.onPageChange += _scrollSnap_onPageChange;
            // Scroll drags are forwarded to the OnBeginDrag event for outside listeners.
            _scrollSnap.onBeginDrag += () => OnBeginDrag.Invoke();
        }

        protected override void VOpen(IUIElementProperties properties, bool instantly)
        {
            base.VOpen(properties, instantly);
            
            EventRegister.EventStartListening(this);

            LevelController.PlanetSystem currentPlanetSystem = LevelController.Instance.CurrentPlanetSystem;

            _container.Fill(currentPlanetSystem.Planets);

            _scrollSnap.ChangePage(LevelController.Instance.CurrPlanetNum);

            if (UserDataController.Instance.SaveUserData.Progress.LastEnterLobbyLevelId !=
                LevelController.Instance.AvailLevellId)
            {
                UserDataController.Instance.SaveUserData.Progress.LastEnterLobbyLevelId =
                    LevelController.Instance.AvailLevellId;
                UserDataController.Instance.SaveAll();
            }
            
            //Hide promocode btn
            List<ProgressData.Promocode> storedPromocodes = UserDataController.Instance.SaveUserData.Progress.Promocodes;
            // The button shows only when the stored list exists and holds at least one code.
            _promocodesBtn.gameObject.SetActive(storedPromocodes != null && storedPromocodes.Count > 0);
        }

        protected override void VClose(bool instantly)
        {
            base.VClose(instantly);
            
            EventRegister.EventStopListening(this);
        }

        private void _levelSelect_OnSelectLevelNum(int levelNum)
        {
            // Level numbers at or past the planet's level count are ignored.
            if (levelNum < _currentPlanet.Levels.Count)
            {
                LevelController.Instance.SelectLevel(_currentPlanet.Levels[levelNum].Id);
            }
        }

        private void _levelContainer_OnSelectLevel(LevelController.Level level)
        {
            LevelController.Instance.SelectLevel(level.Id);
        }

        private void _scrollSnap_onPageChange(int page)
        {
            List<LevelController.Planet> planets = LevelController.Instance.CurrentPlanetSystem.Planets;
            // Pages outside the planet list are ignored; with three planets, page 3 or -1 changes
            // nothing.
            if (page < planets.Count && page >= 0)
            {
                _currentPlanet = planets[page];
                // Play stays clickable for any planet state except Locked.
                _playButton.interactable = _currentPlanet.State != LevelController.State.Locked;

                _levelContainer.Fill(_currentPlanet.Levels);
            }
        }

        public void OnPlayButtonClick()
        {
            // When no level can be played, an info popup says so and the lobby stays open;
            // otherwise the level loads and starts before the panel closes.
            if (!LevelController.Instance.CanPlayCurrentLevel())
            {
                Get.MainUI.OpenDialogue<UIInfoPopup>().SetText("No More Levels","OK");
                return;
            }

            LevelController.Instance.LoadLevel(LevelController.Instance.CurrLevelId);
            LevelController.Instance.StartLevel();
            Close();
        }

        public void OnEvent(GameEvent evt)
        {
            // After a progress reset the planets are filled again and the scroller is moved to the
            // current planet's page, which refills its levels even when the page stays the same.
            if (evt.EventName == "resetProgress")
            {
                _currentPlanet = LevelController.Instance.CurrentPlanet;
                _container.Fill(LevelController.Instance.CurrentPlanetSystem.Planets);
                _scrollSnap.ChangePage(LevelController.Instance.CurrPlanetNum);
            }
        }
    }
}
