/*
 * Builds the reward boxes shown after a run and saves the ones the player opens. The constructor
 * loads the saved player object, gathers the cells of all its containers, and for each configured
 * BoxKind creates a Box whose ingredient comes from that inventory or from a configured fallback
 * list. Free boxes open on click, and video boxes open only when the rewarded ad reports success.
 * Each opened box adds its ingredient to _playerJson.SavedItems, and OnRestart writes the player
 * object back and loads the next scene.
 */
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Ad;
using Acme.Advertising.Signals;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Containers.Models;
using Statistics;
using System.Linq;
using LoadLevelManager;
using System;
using System.Collections.Generic;
using Survival.Controllers;
using Survival.Views;
using Things.Models;
using UnityEngine;
using Acme.Helpers;
using Survival.Widgets;

namespace Survival.Windows
{
    public class BoxesManager : AbstractWindowManager
    {
        private readonly PaidAdvertise _advertise;
        private readonly RegularAdvertise _regularAdvertise;
        private readonly BannerController _banner;
        private readonly OnComplete _onComplete;
        private readonly LevelManager _levelManager;
        private readonly Items _db;
        private readonly BoxesView _view;
        private readonly Settings _settings;
        private readonly Box _prefab;
        private readonly IDataService _service;
        private readonly AdSdk _adSdk;
        private readonly global::Statistics.StatisticsManager _statisticsManager;

        /// <summary>
        /// _boxes and _ingredientsList are filled with the same index j, so _boxes[i] and
        /// _ingredientsList[i] describe the same box; OnClick and OnCompleteVideo depend on this.
        /// </summary>
        private readonly List<Box> _boxes = new List<Box>();
        /// <summary>
        /// Box indexes that already sent their analytics event, so each box reports only once.
        /// </summary>
        private List<int> _analyticsEvent = new List<int>();

        /// <summary>
        /// Starts at 1 and goes up by one for each pick, so the k-th pick uses seed k; the same
        /// inventory and settings give the same boxes in the same order.
        /// </summary>
        private int _seed = 1;

        public BoxesManager(LevelManager levelManager, Items db, BoxesView view, Settings settings,
            Box prefab, PaidAdvertise advertise, RegularAdvertise regularAdvertise, BannerController banner,  
            IDataService service, AdSdk adSdk,global::Statistics.StatisticsManager statisticsManager) : base(view)
        {
            _levelManager = levelManager;
            _db = db;
            _view = view;
            _settings = settings;
            _prefab = prefab;
            _advertise = advertise;
            _regularAdvertise = regularAdvertise;
            _banner = banner;
            _service = service;
            _adSdk = adSdk;
            _statisticsManager =  statisticsManager;

            // Boxes are built in the constructor, so they exist before Listen attaches handlers to
            // them.
            Initialize();
        }

        /// <summary>
        /// This reads only Unity's reachability flag; it does not test an actual connection.
        /// </summary>
        private static bool HasInternet
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        private Ingredient[] _ingredientsList;

        private SaveGameManager.PlayerJson _playerJson;

        private void Initialize()
        {
            int j = 0;
            _playerJson = _service.GetObject<SaveGameManager.PlayerJson>("Player.Data");

            CellsData inventory = new CellsData();
            // Cells from every saved container are merged into one pool before the picks.
            foreach (var playerData in _playerJson.Containers)
            {
                inventory.AddRange(playerData.C);
            }

            // Only cells with a non-empty U are kept.
            var cells = from cell in inventory.Cells 
                       where cell.U != string.Empty
                        select cell;

            inventory.Cells = cells.ToList();
            
            var savedInventory = new CellsData(_settings.Ingredients);

            // SavedItems starts empty, so only the ingredients opened in this session and any
            // bonus items end up saved.
            _playerJson.SavedItems = new List<Ingredient>();

            _ingredientsList = new Ingredient[_settings.Boxes.Length];
            foreach (var value in _settings.Boxes)
            {         
                var box = _view.Create(_prefab);
                Ingredient item = null;

                // The player's own items are used while more than one remain and one of them is not
                // a hook; otherwise the configured list is used. Each pick removes an inventory
                // cell, so later boxes may switch to the list.
                if (inventory != null && inventory.Cells.Count > 1 && inventory.Cells.Any(cell => cell.U != "Hook"))
                {
                    // Example: with cells Hook, Wood and Rope, the first box takes Wood or Rope
                    // and the second takes the other; only Hook is then left, so the third box
                    // uses the configured list.
                    item = GetRandomItemInInventory(inventory);
                }
                else
                {
                    item = GetRandomItem(savedInventory);
                }
                // The picked ingredient carries only a ThingType, so the item record is looked up
                // to get its icon.
                item.Item = _db.Get(item.Thing);                
                _ingredientsList[j] = item;

                box.Set(j, value == BoxKind.Video, 
                    item.Item.Icon, item.Amount.ToString());

                _boxes.Add(box);
                j += 1;
            }

            // Shown once after setup; while a network is reachable, OnClick calls
            // _view.HasInternet on each click.
            if (!HasInternet)
            {
                _view.NoInternet();
            }
        }

        /// <summary>
        /// Rerolls until it lands on a non-Hook cell, then removes that cell, so the same inventory
        /// stack is never offered twice. The box gets the whole quantity Q.
        /// </summary>
        private Ingredient GetRandomItemInInventory(CellsData cells)
        {
            CellData cell = null;
            var random = new System.Random(_seed++);
            int index = 0; 
            // "Hook" cells are never offered; Initialize picks here only while a cell is not a hook,
            // so this loop ends.
            do
            {
                index = random.Next(0, cells.Cells.Count);
                cell = cells.Cells[index];
            }
            while(cell.U == "Hook");

            
            cells.Cells.RemoveAt(index);
            return new Ingredient
            {
                Thing = new ThingType(cell.U),
                Amount = cell.Q
            };
        }

        /// <summary>
        /// Unlike the inventory pick, nothing is removed, so several boxes can show the same
        /// configured ingredient. Ingredients must hold at least one non-Hook cell or the loop
        /// cannot end.
        /// </summary>
        private Ingredient GetRandomItem(CellsData cells)
        {
            CellData cell;
            var random = new System.Random(_seed++);
            do
            {
                cell = cells.Cells[random.Next(0, cells.Cells.Count)];
            }
            while(cell.U == "Hook");

            return new Ingredient
            {
                Thing = new ThingType(cell.U),
                Amount = cell.Q
            };
        }

        /// <summary>
        /// Connects the restart button and every box; the box's OnComplete callback makes the view
        /// add a button.
        /// </summary>
        public override void Listen()
        {
            _view.Listen(OnRestart);

            foreach (var box in _boxes)
            {
                box.Listen(OnClick, OnComplete);
            }
        }

        public override void Unlisten()
        {
            foreach (var box in _boxes)
            {
                box.Unlisten();
            }

            // Box listeners are removed before the base class removes the view's listeners.
            base.Unlisten();
        }

        private int _selected;

        private void OnClick(int index)
        {
            if (HasInternet)
            {
                _view.HasInternet();
            }

            if (_boxes[index].Video)
            {
                // The ad callback opens the box it was given, so a second video click before it
                // returns does not change which box is opened.
                _selected = index;
                var box = _boxes[index];
                // On Success the box is opened later in OnCompleteVideo. The other results lock
                // the box or mark it loading right away, and NetworkUnavailable also shows the
                // no-internet view.
                switch (_advertise.Show(Acme.Advertising.Enums.Advertise.Rewarded, x => OnCompleteVideo(x, box)))
                {
                    case AdvertiseResult.Success:
                        break;
                    case AdvertiseResult.NetworkUnavailable:
                        box.Locked();
                        _view.NoInternet();
                        break;
                    case AdvertiseResult.Loading:
                        box.IsLoading(true);
                        break;
                    case AdvertiseResult.Error:
                        box.Locked();
                        break;
                }
            }
            else
            {
                // A free box opens at once, and its ingredient is queued for saving.
                _boxes[index].Open();
                _playerJson.SavedItems.Add(_ingredientsList[index]);
            }

            // The event is sent on a box's first click whatever the ad result; BoxVideo holds
            // bool.ToString of the box's video flag.
            if(!_analyticsEvent.Contains(index))
            {
                var analytics = new Dictionary<string, string>();
                analytics.Add("BoxVideo", _boxes[index].Video.ToString());
                analytics.Add("BoxPlace", index.ToString());
                _adSdk.Event("GameOver.Boxes", analytics);
                _analyticsEvent.Add(index);
            }
        }

        private void OnComplete()
        {
            _view.AddButton();
        }

        private void OnCompleteVideo(AdvertiseResult kind, Box box)
        {
            box.IsLoading(false);
            if (kind == AdvertiseResult.Success)
            {
                box.Open();
                // IndexOf maps the box back to its ingredient through the shared indexing.
                _playerJson.SavedItems.Add(_ingredientsList[_boxes.IndexOf(box)]);
            }
            else
            {
                box.Locked();
            }

            // A new rewarded ad is preloaded after every outcome, successful or not.
            _advertise.Preload(Advertise.Rewarded);

        }

        /// <summary>
        /// Saving comes first, while _playerJson still holds this session's picks. Listeners, the
        /// banner and a regular ad are handled before the scene load; RespawnType.Dublon loads
        /// "Map" and every other type loads "Game".
        /// </summary>
        private void OnRestart()
        {
            SaveIngredients();
            Unlisten();
            _banner.Hide();
            _regularAdvertise.Show(Advertise.Regular, null);

            if (_playerJson.RespawnType == RespawnType.Dublon)
            {
                _levelManager.LoadScene("Map");
            }
            else
            {
                _levelManager.LoadScene("Game");
            }
        }

        private void SaveIngredients()
        {
            // The conversions value is read before any delete and written back unchanged
            // afterwards.
            var conversions = _service.GetInt("conversions",0);

            // A new game deletes the old player and builder data; saving below writes the player
            // back under "Player.Data" without its old containers, with the picked items.
            if (_playerJson.RespawnType == RespawnType.NewGame)
            {                
               _service.Delete("Player.Data");                
               _service.Delete("Builder.Data");
               _playerJson.Containers.Clear();
            }

            _service.SetInt("conversions", conversions);

            // Bonus items are added only when the statistic equals exactly 4; 3 or 5 add nothing.
            if (_statisticsManager.Get("Shark.buildDestroy") == 4)
            {
                foreach (var value in _settings.NewbieBonusIngredients)
                {
                    _playerJson.SavedItems.Add(value);
                }
            }
            // The player object with the updated SavedItems is stored under "Player.Data" and then
            // persisted by Save.
            _service.SetObject("Player.Data", _playerJson);
            _service.Save();
        }

        /// <summary>
        /// Video marks a box that opens only after a successful rewarded ad; Free opens on click.
        /// </summary>
        public enum BoxKind
        {
            Free,
			Video
        }

        /// <summary>
        /// Boxes sets the number and order of the boxes, Ingredients is the fallback pool used when
        /// the inventory runs short, and NewbieBonusIngredients are the extra items saved on the
        /// bonus condition.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public BoxKind[] Boxes;
            public Ingredient[] Ingredients;
            public Ingredient[] NewbieBonusIngredients;         
        }
    }
}
