/*
 * Crafting station panel with two views: a recipe list and a station view with input and output
 * cells. Listen stores the backpack storage, the recipe array and the selection callback, which
 * OpenRecipiesPanel later uses to build or reuse one RecipieCell per recipe and mark it craftable
 * from the backpack cells. A chosen recipe is reported by index, and OpenCraftWindow then switches
 * back to the station view to show the consumed items and the first result. Refresh updates the
 * craftable flags only while the recipe list is open.
 */
using System;
using Containers;
using Containers.Models;
using Survival.Models;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    public class ManufacturePanel : StationAbstractPanel
    {
        [Header("----- Station Component -----")]
        [SerializeField]
        private GameObject _recipiesPanel;
        [SerializeField]
        private GameObject _stationPanel;

        [Header("----- Cells Setting -----")]
        [SerializeField]
        private GameObject _recieptIcon;
        [SerializeField]
        private GameObject _cellOutputPrefab;
        [SerializeField]
        private UIGrid _gridOutput;
        [SerializeField]
        private UIGrid _gridReciepts;
        [SerializeField]
        private UIScrollView _dragScroll;

        /// <summary>
        /// A pool of recipe cells indexed like _recipies. It grows but never shrinks, and entries
        /// beyond the current recipe count are hidden.
        /// </summary>
        private RecipieCell[] _stationRecipies;
        private string _currentRecipies;

        [Header("----- Other Setting ------")]
        [SerializeField]
        private SimpleButton _reciepts;
        [SerializeField]
        private GameObject _videoButton;
        [SerializeField]
        private GameObject _noInternet;
        [SerializeField]
        private UILabel _timer;
        [SerializeField]
        private UIProgressBar _progress;
        [SerializeField]
        private SimpleButton _speedUp;
        [Inject]
        private DiContainer _container;

        private IStorage _backpackStorage;
        private StationRecipe[] _recipies;

        private Action<int> _onRecieptSelect;

        /// <summary>
        /// True while the recipe list, rather than the station view, is shown. The two views are
        /// always toggled as a pair.
        /// </summary>
        public bool RecipieWindowOpen {get{ return _recipiesPanel.activeSelf; }}

        public void Listen(
            string headerLable, 
            IStorage backpackStorage, 
            StationRecipe[] recipies, 
            Action onRecipes, 
            Action onSpeedUp, 
            Action onCollect, 
            Action<int> onRecieptSelect, 
            DragItem dragItem)
        {
            Listen(headerLable, onCollect, dragItem);
            _speedUp.Listen(onSpeedUp);

            _reciepts.Listen(onRecipes);

            _backpackStorage = backpackStorage;
            _recipies = recipies;
            _onRecieptSelect = onRecieptSelect;
        }

        public override void ContainerRegister()
        {
            base.ContainerRegister();
            _containers.Add("Output", new Container(_cellOutputPrefab, _gridOutput));
        }

        public override void Unlisten()
        {
            _speedUp.Unlisten();
            _reciepts.Unlisten();
            // Recipe cells are detached here, but their GameObjects stay in the pool for the next
            // OpenRecipiesPanel.
            UnlistenRecipies();
            base.Unlisten();
        }

        private void UnlistenRecipies()
        {
            if (_stationRecipies == null) { return; }
            foreach (var r in _stationRecipies)
            {
                if(r != null)
                {
                    r.Unlisten();
                }
            }
        }

        public void OpenRecipiesPanel()
        {
            _recipiesPanel.SetActive(true);
            _stationPanel.SetActive(false);

            // The pool is created on first open, sized to the current recipe array.
            if(_stationRecipies == null)
            {
                _stationRecipies = new RecipieCell[_recipies.Length];
            }

            // If a later Listen supplies more recipes, the pool grows. Array.Resize keeps the
            // existing cells and pads the new slots with nulls, which the loop below fills: 3
            // pooled cells and 5 recipes give new cells in slots 3 and 4.
            if(_recipies.Length > _stationRecipies.Length)
            {
                Array.Resize<RecipieCell>(ref _stationRecipies, _recipies.Length);
            }

            int i = 0;
            foreach (var r in _recipies)
            {
                var cell = _stationRecipies[i];
                if(cell == null) 
                {
                    Ingredient ingr = r.Result[0];
                    // Created through the Zenject container so the new cell's injected fields are
                    // filled.
                    GameObject tmp = _container.InstantiatePrefab(_recieptIcon, _gridReciepts.transform);
                    var item = tmp.GetComponent<RecipieCell>();
                    item.Set(r, r.CanCreate(_backpackStorage.Cells));

                    // Copying i into a per-iteration local gives each closure its own index. A
                    // closure over i itself would report the final count for every cell.
                    var index = i;
                    item.Listen(() => _onRecieptSelect(index));
                    cell = item;
                }
                else
                {
                    Ingredient ingr = r.Result[0];
                    var item = _stationRecipies[i];
                    item.Set(r, r.CanCreate(_backpackStorage.Cells));

                    var index = i;
                    item.Listen(() => _onRecieptSelect(index));
                    cell.gameObject.SetActive(true);
                }

                _stationRecipies[i] = cell;
                i++;
            }

            // Pooled cells past the recipe count are hidden, so 5 cells and 3 recipes hide slots 3
            // and 4.
            if(i < _stationRecipies.Length)
            {
                for (int j = i; j < _stationRecipies.Length; j++)
                {
                    var r = _stationRecipies[j];
                    r.gameObject.SetActive(false);
                }
            }

            _gridReciepts.Reposition();
        }

        public void Refresh()
        {
            if(RecipieWindowOpen)
            {
                int i = 0;
                foreach (var r in _recipies)
                {
                    // Cell i matches recipe i, as laid out by OpenRecipiesPanel.
                    _stationRecipies[i++].CanCreate(r.CanCreate(_backpackStorage.Cells));
                }
            }
        }

        public override void OpenCraftWindow(StationRecipe reciept)
        {
            _recipiesPanel.SetActive(false);
            _stationPanel.SetActive(true);
            base.OpenCraftWindow(reciept);

            var outputContainer = GetConteiner("Output");
            // Only the first output cell and the first result entry are used. A null recipe leaves
            // the output cell's background as it was.
            var outputCell = outputContainer.Cells[0];

            if (reciept != null)
            {
                var output = reciept.Result[0];
                outputCell.SetBackground(output.Item.Icon, output.Amount.ToString());
            }
        }

        public void NoInternet()
        {
            _videoButton.SetActive(false);
            _noInternet.SetActive(true);
        }

        public void Internet()
        {
            _noInternet.SetActive(false);
            _videoButton.SetActive(true);
        }

        public void Set(long time, float progress)
        {
            // Format comes from the base panel, so 125 seconds shows as "2:05".
            _timer.text = Format(time);
            _progress.value = progress;
        }

        public void HideRecipiesButton()
        {
            _reciepts.gameObject.SetActive(false);
        }

        public void ShowRecipiesButton()
        {
            _reciepts.gameObject.SetActive(true);
        }
    }
}
