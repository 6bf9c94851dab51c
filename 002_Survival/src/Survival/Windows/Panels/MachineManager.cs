/*
 * Runs the panel of the current crafting station. Attach takes StationManager.Current as the
 * instance and draws its input and output storage. Listen registers both storages with the shared
 * SelectionManager, routes clicks and drags through it, and sets the title and internet state;
 * Unlisten undoes the same registrations. While the panel is visible, Step refreshes the station
 * about once per second with wall-clock seconds plus any boost earned from completed videos, then
 * redraws the estimate and storages. Output can be collected into the main container, and a
 * watched video extends the boost.
 */
using System;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Ad;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
    public class MachineManager : IBackpack, IStepable
    {
        /// <summary>
        /// Holds the open signal for the recipes window, which takes the station instance to
        /// display.
        /// </summary>
        public class Transitions 
        {
            public readonly OpenSignal<RecipesWindowManager, StationInstance> Recipes;

            public Transitions(WindowsController windows)
            {
                Recipes = windows.Window<RecipesWindowManager, StationInstance>();
            }
        }

        private readonly MachinePanel _view;
        private readonly Transitions _transitions;
        private readonly SelectionManager _selection;
        private readonly PaidAdvertise _advertise;
        private readonly StationManager _stations;
        private readonly StackContainer _container;
        private readonly LocalizationManager _localization;
        private readonly DragItem _dragItem;
        private readonly AdSdk _adSdk;

        public string Uid
        {
            get { return "Machine"; }
        }

        private static bool HasInternet
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public MachineManager(MachinePanel view, Transitions transitions, SelectionManager selection,
            PaidAdvertise advertise, StationManager stations, StackContainer container, LocalizationManager localization,
            DragItem dragItem, AdSdk adSdk)
        {
            _view = view;
            _transitions = transitions;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _container = container;
            _localization = localization;
            _dragItem = dragItem;
            _adSdk = adSdk;

            // The filters are registered once for this manager's lifetime and read _instance at
            // call time, so they follow whichever station Attach last picked.
            _selection.Filter(FilterClick);
            _selection.PutFilter(PutFilter);
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            // Attach must run before Listen, because Listen dereferences _instance and its
            // storages.
            _instance = _stations.Current;

            Refresh();
        }

        public void Detach()
        {
            _view.Detach();
        }

        /// <summary>
        /// Returns false, blocking the put, when an instance with an input storage is attached and
        /// the target storage has the same Uid as its output storage. Every other case, including a
        /// null storage, is allowed.
        /// </summary>
        private bool PutFilter(Cell cell, int index, CellContainer storage)
        {
            if (_instance != null && _instance.StorageInput != null)
                if (storage != null && storage.Storage.Uid == _instance.StorageOutput.Uid)
                    return false;

            return true;
        }

        /// <summary>
        /// Same rule as PutFilter, applied to click selection.
        /// </summary>
        private bool FilterClick(Cell cell, int index, CellContainer storage)
        {
            if (_instance != null && _instance.StorageInput != null)
                if (storage != null && storage.Storage.Uid == _instance.StorageOutput.Uid)
                    return false;

            return true;
        }

        public void Listen()
        {
            _selection.Listen(Refresh);
            _selection.Register(_instance.StorageInput);
            _selection.Register(_instance.StorageOutput);

            // The title is the localized entry for the instance name in the Station.Machine table.
            var name = _localization.Get("Station.Machine", _instance.Name);
            _view.Listen(name, OnSpeedUp, OnCollect, _dragItem);
            _view.ContainerListen(OnClick, OnDrag, _instance.StorageInput);
            _view.ContainerListen(OnClick, OnDrag, _instance.StorageOutput);
            // Refresh runs after both storages are registered and wired, so the first draw
            // includes them.
            _selection.Refresh();

            if (!HasInternet)
            {
                _view.NoInternet();
            }
            else
            {
                _view.Internet();
            }
        }

        public void OnCollect()
        {
            // Moves each output cell's stack into the StackContainer and empties the cell. It
            // stops at the first cell with no thing, so cells after an empty one stay as they are.
            foreach (var cell in _instance.StorageOutput.Cells)
            {
                if (cell.Thing == null) 
                { 
                    break; 
                }

                _container.Put(cell.Thing.Uid, cell.Quantity);
                cell.Reset();
            }

            _selection.Refresh();
            return;
        }

        private void OnRecipes()
        {
            _transitions.Recipes.Fire(_stations.Current);
        }

        private void Refresh()
        {
            _view.Refresh(_instance.StorageInput);
            _view.Refresh(_instance.StorageOutput);
        }

        public bool IsPaused
        {
            get { return !_view.gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Seconds added to the clock passed to the station; completed videos raise it, and it
        /// lasts for this manager's lifetime.
        /// </summary>
        private long _boostTime;

        private long _seconds;

        /// <summary>
        /// Realtime of the last station refresh. It starts at zero, so the first visible Step
        /// refreshes at once if more than a second has passed since startup.
        /// </summary>
        private float _lastTime;

        public void Step()
        {
            // Work happens only while the panel is visible and more than a second has passed since
            // the last refresh, so the station is refreshed about once per second of real time.
            if (_view.gameObject.activeInHierarchy)
                if (Time.realtimeSinceStartup - _lastTime > 1f)
                {
                    var seconds = (int) (Time.realtimeSinceStartup - _lastTime);
                    if (seconds > 0)
                    {
                        // ToFileTimeUtc counts 100-nanosecond ticks, so dividing by 10,000,000
                        // gives whole seconds. Adding _boostTime makes the station act as if that
                        // many more seconds had passed.
                        _seconds = DateTime.UtcNow.ToFileTimeUtc()/10000000;
                        _stations.Current.Refresh(_seconds + _boostTime);
                        _lastTime = Time.realtimeSinceStartup;
                    }

                    // The estimate and storages are redrawn each time the one-second check passes.
                    _view.Set(_stations.Current.Manufacture.Estimaged);

                    Refresh();
                }
        }

        public void Unlisten()
        {
            // Uses _instance, so it releases the storages Listen registered as long as Attach has
            // not picked another station in between.
            _selection.Unlisten(Refresh);
            _selection.Unregister(_instance.StorageInput);
            _selection.Unregister(_instance.StorageOutput);
            _view.ContainerUnlisten(_instance.StorageInput);
            _view.ContainerUnlisten(_instance.StorageOutput);
            _view.Unlisten();
        }

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
        }

        StationInstance _instance;

        /// <summary>
        /// Shows a rewarded video only when some network is reachable; without one, the click does
        /// nothing beyond the log.
        /// </summary>
        private void OnSpeedUp()
        {
            D.Log("Click");

            if (HasInternet)
            {
                _view.Internet();
                _advertise.Show(Advertise.Video, OnComplete);
            }
        }

        private void OnComplete(AdvertiseResult advertiseResult)
        {
            D.Log("Vidosik", "is complete.", advertiseResult);

            // Only a completed video advances the station clock, by a further 30 seconds for every
            // later refresh of this panel.
            if (advertiseResult != AdvertiseResult.Complete)
            {
                return;
            }

            _boostTime += 30;
            // Reports the boost with the station instance's name.
            _adSdk.Event("station.boost",
                new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "name", _instance.Name }
                });
        }
    }
}
