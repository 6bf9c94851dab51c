/*
 * Selectable recipe list entry. Set shows the header and icon, Listen remembers the slot index and
 * reports it to onSelect on click, and Select/Deselect toggle the selection sprite.
 */
using Survival.Models;
using UnityEngine;
using Acme.Helpers;
using System;

namespace Survival.Widgets
{
    public class RecipeSlot : MonoBehaviour
    {
        [SerializeField]
        private IconAspected _icon;
        [SerializeField]
        private UISprite _selection;
        [SerializeField]
        private UILabel _name;

        private int _index;
        private Action<int> _onSelect;

        public void Set(string header, string icon)
        {
            _icon.Set(icon);
            _name.text = header;
        }

        public void Listen(int index, Action<int> onSelect)
        {
            // Storing the index in each slot lets one shared onSelect handler tell the slots
            // apart.
            _index = index;
            gameObject.ListenClick(Click);
            _onSelect = onSelect;
        }

        public void Unlisten()
        {
            gameObject.UnlistenClick();
        }

        private void Click()
        {
            _onSelect(_index);
        }

        public void Select()
        {
            _selection.Activate();
        }

        public void Deselect()
        {
            _selection.Deactivate();
        }
    }
}
