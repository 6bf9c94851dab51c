/*
 * Crafting list cell that shows a recipe's first result with its localized name, one icon per
 * consumed ingredient, and a blocked overlay when the recipe cannot be crafted. Awake connects the
 * cell's drag-scroll to the UIScrollView on its parent and caches the IconAspected components
 * under the resource grid. Set reuses those cached slots, hides the unused ones and repositions
 * the grid.
 */
using Acme.Localization.Controllers;
using Acme.Helpers;
using Other;
using Survival.Models;
using System;
using Zenject;
using UnityEngine;

namespace Survival.Widgets
{
    [RequireComponent(typeof(UIDragScrollView))]
    public class RecipieCell : MonoBehaviour
    {
        [Inject]
        private LocalizationManager _localization;

        [SerializeField]
        private GameObject _resource;
        [SerializeField]
        private UISprite _recipieIcon;
        [SerializeField]
        private UISprite _blockedSprite;
        [SerializeField]
        private UIGrid _resourceGrid;
        [SerializeField]
        private UILabel _recipieLable;
        [SerializeField]
        private UIDragScrollView _scroll;

        private IconAspected[] _resources;

        private void Awake()
        {
            // The cell must be a direct child of the scroll view; otherwise GetComponent finds
            // nothing and scrollView is left null.
            var scrollView = transform.parent.GetComponent<UIScrollView>();
            _scroll.scrollView = scrollView;

            // The grid's children in the prefab set how many ingredients a cell can show, and each
            // child needs an IconAspected.
            int count = _resourceGrid.transform.childCount;
            _resources = new IconAspected[count];
            for (var i = 0; i < count; i++)
            {
                var child = _resourceGrid.transform.GetChild(i);
                _resources[i] = child.GetComponent<IconAspected>();
            }
        }

        public void Listen(Action onClick)
        {
            gameObject.ListenClick(onClick);
        }

        public void Unlisten()
        {
            gameObject.UnlistenClick();
        }

        public void Set(StationRecipe recipie, bool canCreate = true)
        {
            // Only Result[0] is shown, so Result must have at least one entry.
            var result = recipie.Result[0];
            UISupport.SetSprite(_recipieIcon, result.Item.Icon);
            _recipieLable.text = _localization.Get(result.Thing.Uid, "Name"); 

            var i = 0;
            // Consume must not have more entries than the cached slots, or _resources[i] indexes
            // past the array and throws.
            foreach (var consume in recipie.Consume)
            {
                var resource = _resources[i];
                resource.gameObject.SetActive(true);
                resource.Set(consume.Item.Icon);

                i++;
            }

            // Example: with 4 slots and 2 ingredients, slots 0-1 are shown and 2-3 are hidden, so
            // icons left over from a longer recipe do not remain.
            if (_resources.Length > i)
            {
                for (var j = i; j < _resources.Length; j++)
                {
                    var resource = _resources[j];
                    resource.gameObject.SetActive(false);
                }
            }

            CanCreate(canCreate);
            // Reposition runs after the active states change, so the grid layout reflects the
            // current set of icons.
            _resourceGrid.Reposition();
        }
        public void CanCreate(bool isCan)
        {
            _blockedSprite.gameObject.SetActive(!isCan);
        }
    }
}
