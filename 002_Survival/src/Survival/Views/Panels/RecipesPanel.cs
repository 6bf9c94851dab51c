/*
 * Lists recipes as a reusable pool of slots in a grid and tracks one selected slot. SetRecipes
 * hides every slot, then shows, fills and wires one slot per recipe with its localized name and
 * icon, creating new slots only when the pool is too small. Slot clicks reach the callback given
 * to Listen, which also records the last index. Select and Deselect keep at most one slot
 * highlighted.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    public class RecipesPanel : AbstractPanel
    {
        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private RecipeSlot _recipePrefab;
        [SerializeField]
        private Transform _recipesContainer;
        [SerializeField]
        private UILabel _points;
        [SerializeField]
        private SimpleButton _reset;

        [Inject]
        private LocalizationManager _localization;
        [Inject]
        private DiContainer _container;

        private Action<int> _onSelect;
        private int _indexCurrent;

        private readonly List<RecipeSlot> _recipes = new List<RecipeSlot>();
        /// <summary>
        /// -1 means no slot is selected.
        /// </summary>
        private int _previous = -1;

        public void Listen(Action<int> onSelect, Action onReset)
        {
            _onSelect = onSelect;
            // A second handler is added so that every selection records its index for Reset.
            // SetRecipes hands this combined delegate to each slot, so slots only report clicks
            // when Listen ran before SetRecipes.
            _onSelect += (int index) => _indexCurrent = index;
            _reset.Listen(onReset);
        }

        public override void Unlisten()
        {
            foreach (var recipe in _recipes)
            {
                recipe.Unlisten();
            }
            _reset.Unlisten();
        }

        public void SetRecipes(IEnumerable<Recipe> recipes)
        {
            foreach (var recipe in _recipes)
            {
                recipe.gameObject.SetActive(false);
            }

            int index = 0;
            foreach (var recipe in recipes)
            {
                int i = index;

                if (_recipes.Count <= i)
                {
                    var slot = UnityEngine.Object.Instantiate(_recipePrefab, _recipesContainer, false);
                    // Object.Instantiate does not run Zenject injection, so the new slot is
                    // injected explicitly.
                    _container.InjectGameObject(slot.gameObject);
                    slot.Deselect();
                    _recipes.Add(slot);
                }

                _recipes[i].gameObject.SetActive(true);
                _recipes[i].Set(_localization.Get(recipe.Uid, "Name"), recipe.Icon);
                _recipes[i].Listen(i, _onSelect);
                index++;
            }

            _grid.Reposition();
        }

        public void SetPoints(int points)
        {
        }

        public void Reset()
        {
            _grid.GetComponentInParent<UIScrollView>().ResetPosition();
            // After scrolling back to the start, this replays the last selected index, which is 0
            // when nothing has been selected yet.
            _onSelect(_indexCurrent);
            _grid.Reposition();
        }

        public void Select(int index)
        {
            // The previously selected slot is cleared first, so only the new index stays
            // highlighted.
            if (_previous != -1)
            {
                _recipes[_previous].Deselect();
            }
            
            _recipes[index].Select();
            _previous = index;
        }

        public void Deselect()
        {
            if (_previous != -1)
            {
               _recipes[_previous].Deselect();
            }
          
            _previous = -1;
        }
    }
}
