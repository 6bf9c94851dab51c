/*
 * Runs the crafting panel. The constructor groups every recipe from the database by kind, sorts
 * each group by Order, and gives the view one tab per kind. Listen wires the view's craft and tab
 * callbacks and the item-crafted signal, then opens the first tab. A craft click picks a recipe
 * from the current tab's list by index and checks and applies it through the crafting queue. It
 * then bumps a per-item statistic and logs an analytics event with the ingredients nested as JSON.
 * Each successful craft and each crafted signal redraws the tab's recipe list.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Ad;
using Statistics.Signals;
using Survival.Signals;
using Survival.Views.Panels;
using Things;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Windows.Panels
{
    public class CraftingController : IBackpack
    {
        /// <summary>
        /// Recipes keyed by kind; each list is sorted by Order in the constructor, so the indexes
        /// the view sends back refer to that sorted order.
        /// </summary>
        private readonly Dictionary<RecipeClass, List<Recipe>> _recipes = new Dictionary<RecipeClass, List<Recipe>>();

        private Recipe _selected;

        private readonly CraftingPanel _view;
        private readonly CraftingQueue _queue;
        private readonly AdSdk _analytics;
        private readonly ItemCrafted _onItemCrafted;
        private readonly StatisticsInc _statisticsInc;

        private readonly RecipeClass[] _tabsRecipe;
        private readonly string[] _tabs;
        private RecipeClass _tab;

        private int _quantity = 1;

        public string Uid
        {
            get { return "Crafting"; }
        }

        public CraftingController(CraftingPanel view, Items db, CraftingQueue queue, AdSdk analytics,
            ItemCrafted onItemCrafted, StatisticsInc statisticsInc)
        {
            _view = view;
            _queue = queue;
            _analytics = analytics;
            _onItemCrafted = onItemCrafted;
            _statisticsInc = statisticsInc;

            var recipes = db.Recipes;
            foreach (var recipe in recipes)
            {
                if (!_recipes.ContainsKey(recipe.Kind))
                    _recipes[recipe.Kind] = new List<Recipe>();
                _recipes[recipe.Kind].Add(recipe);
            }

            // _tabs and _tabsRecipe are filled in the same loop, so position i in both names the
            // same kind, and that position is the index the view passes back to Tab.
            _tabs = new string[_recipes.Count];
            _tabsRecipe = new RecipeClass[_recipes.Count];
            var index = 0;
            foreach (var list in _recipes)
            {
                _tabs[index] = list.Key.ToString();
                _tabsRecipe[index] = list.Key;
                // Ascending by Order, so orders 3, 1, 2 become 1, 2, 3.
                list.Value.Sort((a, b) => a.Order.CompareTo(b.Order));

                ++index;
            }

            _view.SetTabs(_tabs);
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
            _view.Listen(Craft, Tab);
            _onItemCrafted.Listen(OnItemCraft);
            // Opens the first kind's tab; this needs at least one recipe in the database, since
            // _tabsRecipe[0] is read.
            Tab(0);
        }

        private void OnItemCraft()
        {
            _view.SetRecipes(_recipes[_tab]);
        }

        public void Unlisten()
        {
            _onItemCrafted.Unlisten(OnItemCraft);
            _view.Unlisten();
        }

        private void Craft(int index)
        {
            // The index counts into the current tab's sorted list, matching what SetRecipes last
            // drew.
            _selected = _recipes[_tab][index];

            Craft();
        }

        private void Craft()
        {
            // Returns without effect when the quantity is not positive, nothing is selected, or
            // the queue rejects the recipe; Apply only runs after Check passed for the same recipe
            // and quantity.
            if (_quantity <= 0)
                return;

            if (_selected == null)
                return;

            if (!_queue.Check(_selected, _quantity))
                return;

            _queue.Apply(_selected, _quantity);
            // The statistic key is craft.item. followed by the recipe Uid.
            _statisticsInc.Fire("craft.item." + _selected.Uid);

            var eventParams = new Dictionary<string, string>
            {
                { "type", _selected.Kind.ToString() },
                { "item", _selected.Uid },
                { "quantity", _quantity.ToString() },
                { "ingredients", "<R/>" },
            };
            var ingredients = _selected.Ingredients.ToDictionary(t => t.Thing.Uid, t => t.Amount.ToString());
            _analytics.Event("game.craft.item", _analytics.FromDictionaryToJson(eventParams)
                .Replace("\"<R/>\"", _analytics.FromDictionaryToJson(ingredients)));
            _view.SetRecipes(_recipes[_tab]);
        }

        private void Tab(int index)
        {
            // Clears the previous selection before switching kinds. The analytics name appends the
            // tab index, for example craft.tab2.
            _selected = null;
            _tab = _tabsRecipe[index];

            _view.SelectTab(_tab.ToString(), index);
           _analytics.Event("ui.open", new Dictionary<string, string>() { { "name", "craft.tab" + index } });

            _view.SetRecipes(_recipes[_tab]);
            _view.Reset();
        }
    }
}
