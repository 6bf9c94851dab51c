/*
 * Recipe list for the crafting window. SetTabs rebuilds the category tabs from prefabs, and
 * SelectTab highlights one and sets the localized heading. SetRecipes fills a reusable pool of
 * recipe cards with each recipe's ingredient and tool counts from the injected inventory, and with
 * whether the craft queue accepts one craft. Listen wires tab clicks to their index and stores the
 * craft callback that SetRecipes hands to each card. Listen therefore belongs after SetTabs and
 * before SetRecipes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Construct.Model;
using Containers.Controllers;
using Survival.Widgets;
using Survival.Widgets.Craft;
using Things;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels {

    public class CraftingPanel : AbstractPanel {

        [SerializeField] private UILabel _heading;

        [Header("Containers")]
        [SerializeField] private Transform _tabsContainer;
        [SerializeField] private Transform _recipesContainer;

        [SerializeField] private UIGrid _tabsGrid;
        [SerializeField] private UIGrid _recipeGrid;
        
        [Header("Prefabs")]
        [SerializeField] private IconTab _tabPrefab;
        [SerializeField] private CraftItemElement _recipePrefab;
        
        [Inject] private LocalizationManager _localization;
        [Inject] private StackContainer _inventory;
        
        [Inject] private Builder _buildings;
        [Inject] private Things.Models.Items _db;

        [Inject] private CraftingQueue _queue;
        
        [Inject] private DiContainer _container;
        
        private Action<int> _onCraft;
        private Action<int> _onTab;

        private int _selected = -1;
        
        private readonly List<CraftItemElement> _recipes = new List<CraftItemElement>();
        private readonly List<IconTab> _tabs = new List<IconTab>();

        private static readonly StringBuilder _builder = new StringBuilder();

        public void Listen(Action<int> onCraft, Action<int> onTab) {
            _onCraft = onCraft;
            _onTab = onTab;
            
            var index = 0;
            // Only tabs that exist now are wired; tabs built by a later SetTabs call stay silent
            // until Listen runs again.
            foreach (var tab in _tabs) {
                // A per-iteration copy keeps each tab's own index, so the third tab reports 2.
                var cur = index;
                index += 1;
                
                tab.Listen(() => {
                    _onTab.Invoke(cur);
                });
            }
        }

        public override void Unlisten() {
            _onCraft = null;
            _onTab = null;
            
            foreach (var recipe in _recipes) {
                recipe.Unlisten();
            }
            
            foreach (var tab in _tabs) {
                tab.Unlisten();
            }
        }

        public void SetTabs(string[] icons) {
            foreach (var tab in _tabs) {
                // DestroyImmediate removes the old tabs at once, so they are gone before new ones
                // are added under the same container.
                DestroyImmediate(tab.gameObject);
            }
            _tabs.Clear();

            var index = 0;
            foreach (var icon in icons) {
                var obj = Instantiate(_tabPrefab, _tabsContainer, false);
                // Tabs are created at runtime, so Zenject injection is run on each new instance by
                // hand.
                _container.InjectGameObject(obj.gameObject);
                obj.Set(icon);
                _tabs.Add(obj);
                index += 1;
            }
        }

        public void SelectTab(string heading, int index) {
            foreach (var tab in _tabs) {
                tab.Deselect();
            }

            // Every tab is cleared first so exactly one stays selected. An index outside the tab
            // list throws.
            _tabs[index].Select();
            _heading.text = _localization.Get("Crafting", heading);
        }

        public void SetRecipes(IEnumerable<Recipe> recipes) {
            // Cards are pooled: all are hidden, then reused by position, and new ones are created
            // only when needed. With 5 cards and 3 recipes, cards 0 to 2 are reused and 3 and 4
            // stay hidden; 7 recipes would add two new cards.
            foreach (var recipe in _recipes) {
                recipe.gameObject.SetActive(false);
            }
            
            var index = 0;
            foreach (var recipe in recipes) {
                var current = index;

                if (_recipes.Count <= current) {
                    var card = Instantiate(_recipePrefab, _recipesContainer, false);
                    _container.InjectGameObject(card.gameObject);
                    _recipes.Add(card);
                }
                
                _recipes[current].gameObject.SetActive(true);

                var icons = new List<CraftItemElement.Icon>();
                foreach (var ingredient in recipe.Ingredients) {
                    icons.Add(new CraftItemElement.Icon() {
                        Sprite = ingredient.Item.Icon,
                        Require = ingredient.Amount,
                        Total = _inventory.Count(ingredient.Thing)
                    });                    
                }
                
                // Only the first tool is listed, always needing one, after the ingredients.
                if (recipe.Tools.Length > 0) {
                    icons.Add(new CraftItemElement.Icon() {
                        Sprite = _db.Get(recipe.Tools[0]).Icon,
                        Require = 1,
                        Total = _inventory.Count(recipe.Tools[0])
                    });
                }

                _recipes[current].Set(_queue.Check(recipe, 1), _localization.Get(recipe.Uid, "Name"), _localization.Get(recipe.Uid, "Description"), recipe.Icon, icons.ToArray());
                // The card receives _onCraft as it is right now, so a later Listen doesn't reach
                // cards that were already set.
                _recipes[current].Listen(current, _onCraft);
                index += 1;
            }
            
            _recipeGrid.Reposition();
        }

        public void Reset() {
            // Scrolls the enclosing scroll view back to its start and lays out the cards again.
            _recipeGrid.GetComponentInParent<UIScrollView>().ResetPosition();
            _recipeGrid.Reposition();
        }
    }
}
