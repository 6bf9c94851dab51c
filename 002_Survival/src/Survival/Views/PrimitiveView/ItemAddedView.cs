/*
 * Pops up an "item received" notice: ShowItemGet sets the sprite and caption, then fires the
 * animator's "Show" trigger.
 */
using Acme.Interfaces;
using Other;
using Survival.Views.PrimitiveView.Models;
using UnityEngine;

namespace Survival.Views.PrimitiveView {

    public class ItemAddedView : MonoBehaviour {

        [Header("----- Item Grand -----")]
        [SerializeField] private Animator _animItem;
        [SerializeField] private UISprite _itemImage;
        [SerializeField] private UILabel _itemDescription;
        
        public void ShowItemGet(ItemAdd item) {
            _itemImage.SetSprite(item.Icon);
            // A positive count is put before the name, so a count of 3 gives "+3 Wood". Zero or
            // less shows the name alone.
            _itemDescription.text = item.Count > 0 ? $"+{item.Count} {item.Name}" : item.Name;
            _animItem.SetTrigger("Show");
        }
    }
}
