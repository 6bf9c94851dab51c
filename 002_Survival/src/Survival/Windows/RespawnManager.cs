/*
 * Runs the respawn window shown after death. The constructor preloads an interstitial and a
 * rewarded video. Show loads the saved player record and the global death count to price a paid
 * respawn, then fills the view with the player's dublons and that price. A new game or a completed
 * video saves the player and moves to the boxes window. Paying with dublons deducts the price,
 * saves and loads the game scene directly.
 */
using System;
using System.Collections.Generic;
using Acme.Ad;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using LoadLevelManager;
using Statistics;
using Survival.Controllers;
using Survival.Views;
using Survival.Windows.Panels;
using Things.Models;
using Zenject;

namespace Survival.Windows
{
    public class RespawnManager : AbstractWindowManager
    {
        public class Transitions
        {
            public readonly OpenSignal<BoxesManager> Boxes;

            [Inject]
            public Transitions(WindowsController window)
            {
                Boxes = window.Window<BoxesManager>();
            }
        }

        private readonly RespawnWindowView _view;
        private readonly Transitions _transitions;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly RegularAdvertise _regularAdvertise;
        private readonly PaidAdvertise _advertise;
        private readonly LevelManager _levelManager;
        private readonly AdSdk _adSdk;
        private readonly global::Statistics.StatisticsManager _statisticsManager;
        private readonly BannerController _banner;

        /// <summary>
        /// Loaded from the data service in Show and written back by SavePlayer, so the handlers
        /// rely on Show having run first.
        /// </summary>
        private SaveGameManager.PlayerJson _player;

        private int _respawnPrice;
        private int _deathCount;

        public RespawnManager(RespawnWindowView view, Transitions transitions, IDataService dataService,
            LocalizationManager localization, RegularAdvertise regularAdvertise, global::Statistics.StatisticsManager statisticsManager, BannerController banner, PaidAdvertise advertise, LevelManager levelManager,
            AdSdk adSdk)
            : base(view)
        {
            _view = view;
            _transitions = transitions;
            _dataService = dataService;
            _localization = localization;
            _regularAdvertise = regularAdvertise;
            _advertise = advertise;
            _levelManager = levelManager;
            _adSdk = adSdk;
            _statisticsManager = statisticsManager;
            _banner = banner;

            _regularAdvertise.Preload(Advertise.Interstitial);
            _advertise.Preload(Advertise.Video);
        }

        public override void Show()
        {
            _player = _dataService.GetObject<SaveGameManager.PlayerJson>("Player.Data");
            var deathEntry = _statisticsManager.GetGlobalEntry("player.death");
            // A missing death entry counts as one death, which gives the base price and the
            // tutorial layout.
            _deathCount = deathEntry == null ? 1 : deathEntry.Count;

            // The price grows by 25 per death after the first: 1 death costs 100, 3 deaths cost
            // 150.
            _respawnPrice = 100 + 25 * (_deathCount - 1);

            var death = _localization.Get("GameOver.Reason", _player.Death);

            _view.SetPlayerDublon(_player.Dublon);
            _view.SetRespawnPrice(_respawnPrice);

            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(OnVideo, OnDublon, OnNewGame);

            // Uses the _deathCount set in Show; the first death gets the tutorial layout, later
            // deaths the main layout.
            if (_deathCount == 1)
            {
                _view.SetTutorial();
            }
            else
            {
                _view.SetMain();
            }
        }

        private void OnNewGame()
        {
            _player.RespawnType = RespawnType.NewGame;
            SavePlayer();
            // Besides saving the respawn type, clears the SaveGameIs flag.
            _dataService.SetBool("SaveGameIs", false);
            _adSdk.Event("player.respawn",
                new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "type", "NewGame" }
                });
            Next();
        }

        /// <summary>
        /// Stops view input and hides the banner before opening the boxes window.
        /// </summary>
        public void Next()
        {
            _view.Unlisten();
            _banner.Hide();
            _transitions.Boxes.Fire();
        }

        private void OnDublon()
        {
            // Paying needs dublons at least equal to the price; 120 dublons against a price of 100
            // leaves 20. With fewer, the dublon option is shown as blocked and nothing is saved.
            if (_player.Dublon >= _respawnPrice)
            {
                _banner.Hide();
                _player.Dublon -= _respawnPrice;
                _player.RespawnType = RespawnType.Dublon;
                _adSdk.Event("player.respawn",
                    new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "type", "Dublon" }
                    });
                // Unlike the other two options, this goes straight to the Game scene instead of
                // the boxes window.
                GoToGame();
            }
            else
            {
                _view.BlockedDublon();
            }
        }

        private void OnVideo()
        {
            _advertise.Show(Advertise.Video, OnVideoComplete);
        }

        private void OnVideoComplete(AdvertiseResult result)
        {
            // Only Complete leads to a respawn; every other listed result blocks the video option,
            // and an unlisted value throws.
            switch (result)
            {
                case AdvertiseResult.Complete:
                    _player.RespawnType = RespawnType.Video;
                    SavePlayer();
                    _adSdk.Event("player.respawn",
                        new System.Collections.Generic.Dictionary<string, string>()
                        {
                            { "type", "Video" }
                        });

                    Next();
                    break;
                case AdvertiseResult.Error:
                    _view.BlockedVideo();
                    break;
                case AdvertiseResult.AreNotLoaded:
                    _view.BlockedVideo();
                    break;
                case AdvertiseResult.CheckConnection:
                    _view.BlockedVideo();
                    break;
                case AdvertiseResult.Incomplete:
                    _view.BlockedVideo();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result", result, null);
            }
        }

        private void SavePlayer()
        {
            // Clears the saved item list on every save, then stores the record under Player.Data.
            _player.SavedItems = new List<Ingredient>();

            _dataService.SetObject("Player.Data", _player);
        }

        private void GoToGame()
        {
            SavePlayer();

            _levelManager.LoadScene("Game");
        }

        /// <summary>
        /// Opens a store details link through Application.OpenURL; OnShare calls it.
        /// </summary>
        private static void RateUs()
        {
            UnityEngine.Application.OpenURL("market://details?id=com.example.game");
        }

        private void OnShare()
        {
            RateUs();
        }
    }
}
