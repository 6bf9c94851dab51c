/*
 * Keeps the hunger and thirst bars current and offers rewarded-video restores. Each Step redraws
 * the view from PlayerStatus and computes hunger and thirst as fractions of their maximum. It
 * preloads a video the first time either fraction drops below 0.7 and shows each restore button
 * only while its fraction is below 0.5. A restore click records which status to refill, shows the
 * video and reacts to the immediate result. The completion callback clears the button's loading
 * state and, on a completed view, raises the stored status by half its maximum, capped at the
 * maximum.
 */
using System;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Ad;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Spreadsheets.Stepables;
using Survival.RestoreStatus;
using Survival.Widgets;
using Survival.Views.Panels;
using Survival.Models;
using Survival.Widgets.Enums;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
    public class HudHealthManager : IHud, IStepable
    {
        /// <summary>
        /// Holds the open signal for the restore window, which is opened when showing a video
        /// returns an error.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<RestoreManager> RestoreManager;

            [Inject]
            public Transitions(WindowsController window)
            {
                RestoreManager = window.Window<RestoreManager>();
            }
        }

        public string Uid { get { return "Health"; } }

        private readonly HudHealthBar _view;
        private readonly PlayerStatus _status;
        private readonly PaidAdvertise _advertise;
        private readonly AdSdk _adSdk;
        private readonly Transitions _transitions;

        private RestoringType _restoringType;

        public HudHealthManager(HudHealthBar view, PlayerStatus status, PaidAdvertise advertise, AdSdk adSdk, Transitions transitions)
        {
            _view = view;
            _status = status;
            _advertise = advertise;
            _adSdk = adSdk;
            _transitions = transitions;
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _view.Listen(OnRestoringButton);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        /// <summary>
        /// Set the first time either fraction falls below the preload threshold and never cleared
        /// in this class, so Step triggers at most one preload per instance.
        /// </summary>
        private bool _preloaded;

        /// <summary>
        /// Paused whenever the bar's GameObject is inactive in the hierarchy.
        /// </summary>
        public bool IsPaused
        {
            get { return !_view.gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Fractions of the maximum: below 0.7 triggers the one-time preload, below 0.5 shows the
        /// restore button, and a completed video adds 0.5 of the maximum.
        /// </summary>
        private float _preloadPercent = .7f;
        private float _showButtonPercent = .5f;
        private float _restoringPercent = .5f;

        private float _currentHungre;
        private float _currentThirst;
              
        /// <summary>
        /// Status chosen by the last restore click; OnCompleteVideo refills whichever status this
        /// points to when the callback arrives.
        /// </summary>
        private Survival.Models.Status _currentStatus;

        private bool _showVideo;

        public void Step()
        {
            _view.Refresh(_status);

            // Both operands are cast to float so the ratio keeps its fraction; 35 of 100 gives
            // 0.35, which is under both thresholds.
            _currentHungre = (float)_status.Hunger.Value / (float)_status.Hunger.Maximum;
            if (_currentHungre < _preloadPercent && !_preloaded)
            {
                _advertise.Preload(Advertise.Video);
                _preloaded = true;
            }

            if (_currentHungre < _showButtonPercent)
            {
                _view.HungerRestoringActive(true);
            }
            else
            {
                _view.HungerRestoringActive(false);
            }

            _currentThirst = (float)_status.Thirst.Value / (float)_status.Thirst.Maximum;
            if (_currentThirst < _preloadPercent && !_preloaded)
            {
                _advertise.Preload(Advertise.Video);
                _preloaded = true;
            }

            if (_currentThirst < _showButtonPercent)
            {
                _view.ThirstRestoringActive(true);
            }
            else
            {
                _view.ThirstRestoringActive(false);
            }
        }

        private void OnRestoringButton(RestoringType kind, LoadButton button)
        {
            switch (kind)
            {
                case RestoringType.Hunger:

                    _currentStatus = _status.Hunger;
                    break;

                case RestoringType.Thirst:

                    _currentStatus = _status.Thirst;

                    break;

                default:
                    // Only Hunger and Thirst are handled; any other kind throws before a video is
                    // requested.
                    throw new ArgumentOutOfRangeException("kind", kind, null);
            }

            OnWatch(kind, button);
        }

        private void OnWatch(RestoringType type, LoadButton button)
        {
            // The callback captures the clicked button so its loading indicator can be cleared
            // when the video finishes.
            var result =
                _advertise.Show(Advertise.Video, x => OnCompleteVideo(x, button));

            Debug.Log("[Restore] Result: " + result);

            // Complete needs nothing here because the callback does the refill. Error opens the
            // restore window. AreNotLoaded starts a preload and shows loading only when some
            // network is reachable. Any other result locks the matching button.
            switch (result)
            {
                case AdvertiseResult.Complete:

                    break;
                case AdvertiseResult.Error:
                    _transitions.RestoreManager.Fire();
                    break;
                case AdvertiseResult.AreNotLoaded:
                    _advertise.Preload(Advertise.Video);
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        button.IsLoading(true);
                    }
                    break;
                default:
                    ButtonLocked(type);

                    break;
            }
        }

        private void OnCompleteVideo(AdvertiseResult result, LoadButton button)
        {
            button.IsLoading(false);

            if (result == AdvertiseResult.Complete)
            {
                // The new value is the maximum times min(current fraction + 0.5, 1), truncated to
                // int. With a maximum of 100, a value of 30 becomes 80, while a value of 70 is
                // capped at 100.
                _currentStatus.SetValue((int)(_currentStatus.Maximum * Mathf.Min(_currentStatus.Value / (float)_currentStatus.Maximum + _restoringPercent, 1f)));
                _adSdk.Event("player.status.restore",
                    new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "restoretype", _currentStatus.Uid }
                    });
            }
        }

        private void ButtonLocked(RestoringType type)
        {
            // Any type other than Hunger locks the thirst button.
            if (type == RestoringType.Hunger)
            {
                _view.HungerRestoringLocked();
            }
            else
            {
                _view.ThirstRestoringLocked();
            }
        }
    }
}
