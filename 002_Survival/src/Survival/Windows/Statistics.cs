/*
 * Game-over windows and an update notice. StatisticsManager reads three local statistics entries
 * and adds them into one score. It places the player in a ten-row slice of the loaded leaderboard.
 * On Next it clears the local statistics, shows a bottom banner and opens the boxes window.
 * StatisticsSimpleManager shows the same three numbers without a leaderboard and its Next opens
 * the respawn window. UpdatesAnounceManager fills an announcement from localized text and reports
 * through the ad SDK how long it stayed open, or which social link was clicked; each manager's
 * button callbacks are only wired once Listen has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Statistics;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Zenject;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Survival.Windows
{
    public class StatisticsManager : AbstractWindowManager
    {
        private readonly StatisticsView _view;
        private readonly Transitions _transitions;
        private readonly Leaderboard _leaderboard;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly RegularAdvertise _regularAdvertise;
        private readonly PaidAdvertise _advertise;
        private readonly global::Statistics.StatisticsManager _statisticsManager;
        private readonly BannerController _banner;

        /// <summary>
        /// Both ad objects are preloaded at construction, so this happens once per manager
        /// instance, before any Show.
        /// </summary>
        public StatisticsManager(
            StatisticsView view,
            Transitions transitions,
            Leaderboard leaderboard,
            IDataService dataService,
            LocalizationManager localization,
            RegularAdvertise regularAdvertise,
            global::Statistics.StatisticsManager statisticsManager,
            BannerController banner,
            PaidAdvertise advertise) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _leaderboard = leaderboard;
            _dataService = dataService;
            _localization = localization;
            _regularAdvertise = regularAdvertise;
            _advertise = advertise;
            _statisticsManager = statisticsManager;
            _banner = banner;
            _regularAdvertise.Preload(Advertise.BeforeOpen);
            _advertise.Preload(Advertise.OnGameOver);
        }

        public override void Show()
        {
            List<long> statistics = new List<long>();
            SaveGameManager.PlayerJson playerJson = _dataService.GetObject<SaveGameManager.PlayerJson>("Player.Data");

            // Each Total is read as a double and later truncated to long, so fractions are
            // dropped: a gameTime Total of 1800 gives 1800/60/15 = 2, while 1799 gives about 1.999
            // and is stored as 1.
            double gameTime = ((double)_statisticsManager.GetLocalEntry("player.gameTime").Total)/60/15;
            double sharksKilled = _statisticsManager.GetLocalEntry("player.sharkKills").Total;
            double itemsCollected = _statisticsManager.GetLocalEntry("resource.collected.all").Total;

            statistics.Add((long) gameTime);
            statistics.Add((long) sharksKilled);
            statistics.Add((long) itemsCollected);

            // The score is the sum of the three truncated values, e.g. 2 + 5 kills + 40 items =
            // 47, and it is the value the leaderboard scan compares against.
            long score = statistics.Sum();

            _leaderboard.Load(10, score);

            var leaderboardNew = new List<LeaderboardEntry>();

            // Scans in array order and takes the first entry whose score is not above the
            // player's. That entry is overwritten in place with the player's nickname, flag and
            // score; no new row is inserted, so the replaced entry is no longer shown.
            for (int i = 0; i < _leaderboard.Entries.Length; i++)
            {
                if (_leaderboard.Entries[i].Score <= score)
                {
                    _leaderboard.Entries[i].Nickname = "YOU";
                    _leaderboard.Entries[i].User = true;
                    _leaderboard.Entries[i].Score = (int) score;

                    // The window starts five rows above the hit and is clamped to the array. With
                    // 20 entries, a hit at i = 8 gives rows 3 to 12 and i = 2 gives 0 to 9. A hit
                    // at i = 18 gives Max(0,13) = 13, clamped to 20 - 10 = 10, so rows 10 to 19.
                    int min = Mathf.Min(Mathf.Max(0, i - 5), _leaderboard.Entries.Length - 10);
                    int max = min + 10;

                    for (int j = min; j < max; j++)
                    {
                        leaderboardNew.Add(_leaderboard.Entries[j]);
                    }

                    break;
                }
            }

            // Reached when every loaded entry beats the score or there are no entries. Then all
            // entries are shown with the last one replaced by the player, and an empty array stays
            // empty.
            if (leaderboardNew.Count == 0)
            {
                //You Are Last (Record closed)
                for (int i = 0; i < _leaderboard.Entries.Length; i++)
                {
                    if (i == _leaderboard.Entries.Length - 1)
                    {
                        _leaderboard.Entries[i].Nickname = "YOU";
                        _leaderboard.Entries[i].User = true;
                        _leaderboard.Entries[i].Score = (int) score;
                    }

                    leaderboardNew.Add(_leaderboard.Entries[i]);
                }

            }

            // The death reason stored in the saved player data selects the localized heading under
            // the GameOver.Reason key.
            string reason = _localization.Get("GameOver.Reason", playerJson.Death);

            _view.SetHeading(reason);
            _view.Show(leaderboardNew.ToArray(), statistics.ToArray());

            base.Show();
        }
        

        public override void Listen()
        {
            // The second callback, OnShare, leads to RateUs, which opens a store listing via
            // Application.OpenURL.
            _view.Listen(OnNext,OnShare);
        }

        /// <summary>
        /// The local statistics are cleared only here, after Show has already read them, so the
        /// next game over starts from fresh local entries; Unlisten comes first so the view's
        /// callbacks are released before the window changes.
        /// </summary>
        private void OnNext()
        {
            _view.Unlisten();
            _statisticsManager.ClearLocal();
            _banner.Show(BannerPosition.AtBottom);

            _transitions.Boxes.Fire();
        }

        private static void RateUs()
        {
            Application.OpenURL("market://details?id=com.example.app");
        }

        private void OnShare()
        {
            RateUs();
        }

        /// <summary>
        /// Zenject builds this through the injected constructor; Boxes is the signal that opens the
        /// BoxesManager window, taken once from the WindowsController.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<BoxesManager> Boxes;

            [Inject]
            public Transitions(WindowsController window)
            {
                Boxes = window.Window<BoxesManager>();
            }
        }
    }

    /// <summary>
    /// Shorter game-over window: it shows the same three values with no leaderboard, and unlike
    /// StatisticsManager its OnNext does not clear the local statistics.
    /// </summary>
    public class StatisticsSimpleManager : AbstractWindowManager
    {
        private readonly StatisticsSimpleView _view;
        private readonly Transitions _transitions;
        private readonly Leaderboard _leaderboard;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly RegularAdvertise _regularAdvertise;
        private readonly PaidAdvertise _advertise;
        private readonly global::Statistics.StatisticsManager _statisticsManager;
        private readonly BannerController _banner;

        public StatisticsSimpleManager(
            StatisticsSimpleView view,
            Transitions transitions,
            Leaderboard leaderboard,
            IDataService dataService,
            LocalizationManager localization,
            RegularAdvertise regularAdvertise,
            global::Statistics.StatisticsManager statisticsManager,
            BannerController banner,
            PaidAdvertise advertise) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _leaderboard = leaderboard;
            _dataService = dataService;
            _localization = localization;
            _regularAdvertise = regularAdvertise;
            _advertise = advertise;
            _statisticsManager = statisticsManager;
            _banner = banner;
            _regularAdvertise.Preload(Advertise.BeforeOpen);
            _advertise.Preload(Advertise.OnGameOver);
        }

        public override void Show()
        {
            List<long> statistics = new List<long>();
            SaveGameManager.PlayerJson playerJson = _dataService.GetObject<SaveGameManager.PlayerJson>("Player.Data");

            // Same derivation and truncation as StatisticsManager.Show; no score is summed here.
            double gameTime = ((double)_statisticsManager.GetLocalEntry("player.gameTime").Total) / 60 / 15;
            double sharksKilled = _statisticsManager.GetLocalEntry("player.sharkKills").Total;
            double itemsCollected = _statisticsManager.GetLocalEntry("resource.collected.all").Total;

            statistics.Add((long)gameTime);
            statistics.Add((long)sharksKilled);
            statistics.Add((long)itemsCollected);

            string reason = _localization.Get("GameOver.Reason", playerJson.Death);

            _view.SetHeading(reason);
            _view.Show(statistics.ToArray());

            // The banner goes to the top here, whereas StatisticsManager shows it at the bottom
            // only when Next is pressed.
            _banner.Show(BannerPosition.AtTop);

            base.Show();
        }


        public override void Listen()
        {
            _view.Listen(OnNext); 
        }

        private void OnNext()
        {
            _view.Unlisten();
            // Next goes straight to the respawn window through the injected transition.
            _transitions.Respawn.Fire();
        }

        private static void RateUs()
        {
            Application.OpenURL("market://details?id=com.example.app");
        }

        private void OnShare()
        {
            RateUs();
        }

        public class Transitions
        {
            public readonly OpenSignal<RespawnManager> Respawn;

            [Inject]
            public Transitions(WindowsController window)
            {
                Respawn = window.Window<RespawnManager>();
            }
        }
    }



    public class UpdatesAnounceManager : AbstractWindowManager
    {
        private readonly UpdatesAnounceView _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;
        private readonly global::Acme.Ad.AdSdk _adSdk;

        /// <summary>
        /// Set in Listen and read in OnClose to measure how long the announcement was open.
        /// </summary>
        private DateTime _openTime;
        public UpdatesAnounceManager(UpdatesAnounceView view, OnBack onBack, LocalizationManager localization, global::Acme.Ad.AdSdk adSdk) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
            _adSdk = adSdk;
        }

        public override void Listen()
        {
            string version = _localization.Get("GameOver","Version");
            string tittle = _localization.Get("UpdatesAnnounce","Header");
            // The localized Content text is a format string whose {0} receives the application
            // version.
            string content = string.Format(_localization.Get("UpdatesAnnounce","Content"), Application.version);

            _view.Set(version,tittle,content);

            _view.Listen(OnClose,OnMore);

            _openTime = DateTime.Now;
        }

        private void OnClose()
        {
            // Elapsed wall-clock seconds since Listen, rounded by Other.TimeManager.RoundTime, are
            // sent as the Time field of the window.look.Announce event before the back signal
            // fires.
            string time = Other.TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);
            Dictionary<string, string> msg = new Dictionary<string, string>{{"Time", time}};
            _adSdk.Event("window.look.Announce", msg);

            _onBack.Fire();

        }

        private void OnMore()
        {
            // The same localized URL is both reported in the social.click event and opened, so the
            // event always names the link that was opened.
            string url = _localization.Get("Social","Url");

            Dictionary<string, string> msg = new Dictionary<string, string>{{"url", url}};
            _adSdk.Event("social.click", msg);

            Application.OpenURL(url);
        }
    }

}
