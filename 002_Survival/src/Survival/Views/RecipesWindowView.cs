/*
 * Lists station recipes in a grid, reusing a pool of rows created from one prefab. Refresh
 * deactivates every pooled row, then takes one row per recipe from Get, which reuses an inactive
 * row or creates a new one. The pool therefore grows only to the largest recipe count seen.
 */
using System;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Survival.Models;
using Survival.Widgets;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Views
{
    public class RecipesWindowView : AbstractWindowPrefab
    {
        [SerializeField] private UIGrid _container;
        [SerializeField] private StationRecipeElement _prefab;

        [SerializeField] private SimpleButton _close;

        /// <summary>
        /// Holds every row ever created; rows are deactivated, never destroyed.
        /// </summary>
        private readonly System.Collections.Generic.List<StationRecipeElement> _elements = new System.Collections.Generic.List<StationRecipeElement>();

        public void Refresh(StationRecipe[] recipes)
        {
            D.Log("REFRESH");
            foreach (var element in _elements)
            {
                GameObjectHelpers.Deactivate(element);
            }
            
            foreach (var recipe in recipes)
            {
                var element = Get();
                element.Set(recipe.Consume, recipe.Result);
            }

            _container.Reposition();
        }

        private StationRecipeElement Get()
        {
            // An inactive row counts as free. Refresh deactivates all rows first, so rows are
            // reused in creation order. With 5 rows pooled and 3 recipes, the first 3 are reused
            // and the last 2 stay hidden.
            var element = _elements.FirstOrDefault(x => x.gameObject.activeSelf == false);
            if (element == null)
            {
                // Passing false for worldPositionStays keeps the prefab's local transform under
                // the grid.
                element = Instantiate(_prefab, _container.transform,false);
                _elements.Add(element);
            }

            GameObjectHelpers.Activate(element);
            _container.Reposition();
            return element;
        }

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
            _container.Reposition();
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }
    }
}
