/*
 * Drives the map screen. On Listen it reads the localized social link and icon, wires the view's
 * five buttons to handlers, and logs a first-session event. It then either opens the updates
 * announcement, when the stored version differs from the running build, or records the moment the
 * map became ready. Each button handler reports an analytics event and then opens a link, fires a
 * window transition or loads the game scene. The play handler also reports the time since that
 * recorded moment. Dispose hides the banner.
 */
using System;
using System.Collections.Generic;
using Acme.Ad;
using Acme.Advertising;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using LoadLevelManager;
using Other;
using Survival.Views;
using Statistics;
using UnityEngine;
using Zenject;

namespace Survival.Windows
{
    public class MapManager : AbstractWindowManager, IDisposable
    {
        /// <summary>
        /// Holds the open signals for the two windows this screen can move to, both taken from the
        /// WindowsController when the container builds it.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<UpdatesAnounceManager> Anounce;
            public readonly OpenSignal<PauseManager> Pause;

            [Inject]
            public Transitions(WindowsController window)
            {
                Pause = window.Window<PauseManager>();
                Anounce = window.Window<UpdatesAnounceManager>();
            }
        }

        private readonly global::Statistics.StatisticsManager _statisticsManager;

        private readonly LevelManager _levelManager;

        [SerializeField] private MapView _view;

        private readonly BannerController _banner;
        private readonly Transitions _transitions;
        private readonly AdSdk _adSdk;
        private readonly IDataService _service;
        private readonly LocalizationManager _localization;

        /// <summary>
        /// Filled in Listen just before the view handlers are wired, so OnSocial always sees the
        /// link supplied by the current language.
        /// </summary>
        private string _socialUrl;

        private const string _telegramUrl = "https://t.me/ExampleChannel";

        private const string _instagramUrl = "https://www.instagram.com/example_game/?hl=en";

        [Inject]
        public MapManager(global::Statistics.StatisticsManager statisticsManager, LevelManager levelManager, MapView view,
            BannerController banner,
            Transitions transitions, AdSdk adSdk, IDataService service, LocalizationManager localization) : base(view)
        {
            _statisticsManager = statisticsManager;
            _levelManager = levelManager;
            _view = view;
            _banner = banner;
            _transitions = transitions;
            _adSdk = adSdk;
            _service = service;
            _localization = localization;
        }

        public override void Listen()
        {
            _socialUrl = _localization.Get("Social", "Url");
            _view.SetSocial(_localization.Get("Social", "Icon"));
            _view.Listen(OnGame, OnPause, OnSocial, OnTelegram, OnInstagram);

            // Counts as a first session only when the local launch counter is zero and no global
            // entry exists for it, so a player with a global record but a fresh local counter does
            // not trigger the event.
            if (_statisticsManager.Get("player.gameLaunch") == 0 &&
                _statisticsManager.GetGlobalEntry("player.gameLaunch") == null)
            {
                _adSdk.Event("game.session.start.first");
            }

            // Compares the stored version string with the running build. On a mismatch it stores
            // the new version first, so the announcement opens once per version change. Otherwise
            // it stamps the moment used by OnGame's timing.
            if (!_service.GetString("Version").Equals(Application.version))
            {
                _service.SetString("Version", Application.version);
                Anounce();
            }
            else
            {
                _openTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Reports a social.click event carrying the fixed link, then hands the same link to
        /// Application.OpenURL; OnTelegram and OnSocial follow the same pattern with their own
        /// links.
        /// </summary>
        private void OnInstagram()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "url", _instagramUrl }
            };
            _adSdk.Event("social.click", dictionary);
            Application.OpenURL(_instagramUrl);
        }

        private void OnTelegram()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "url", _telegramUrl }
            };
            _adSdk.Event("social.click", dictionary);
            Application.OpenURL(_telegramUrl);
        }

        private void OnSocial()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "url", _socialUrl }
            };
            _adSdk.Event("social.click", dictionary);
            Application.OpenURL(_socialUrl);
        }

        /// <summary>
        /// Moment the map was shown, set in Listen; OnGame subtracts it from the current time.
        /// </summary>
        private DateTime _openTime;

        private void OnGame()
        {
            // Elapsed seconds since _openTime, passed to TimeManager.RoundTime to get the text
            // sent as the Time parameter.
            var time_text = TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);
            var dictionary = new Dictionary<string, string>
            {
                { "Time", time_text }
            };
            // Two events are sent before the scene load: the time spent looking at the map and the
            // play-button session start.
            _adSdk.Event("window.look.Map", dictionary);
            _adSdk.Event("game.session.start.playbutton");
            _levelManager.LoadScene("Game");
        }

        private void OnPause()
        {
            _transitions.Pause.Fire();
        }

        private void Anounce()
        {
            _transitions.Anounce.Fire();
        }

        /// <summary>
        /// Hides the banner when the container disposes this manager.
        /// </summary>
        public void Dispose()
        {
            _banner.Hide();
        }
    }
}
