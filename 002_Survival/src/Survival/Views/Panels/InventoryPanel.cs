/*
 * Presents the backpack and belt containers, the use, split and remove buttons, and the dublon
 * count. Listen wires each container's cell-index callback and each button action, and stores the
 * SelectionManager. Unlisten detaches the same five widgets. SetUse, SetSplit and SetRemove switch
 * each action button's highlight separately, while Deselect returns all three to default at once.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Controllers;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
    public class InventoryPanel : AbstractPanel
    {
        [SerializeField]
        private ContainerDisplay _inventory;
        [SerializeField]
        private ContainerDisplay _belt;
        [SerializeField]
        private UILabel _dublon;

        [SerializeField]
        private SimpleButton _use;
        [SerializeField]
        private SimpleButton _split;
        [SerializeField]
        private SimpleButton _remove;

        [SerializeField]
        private Other.ElementHighlight _useButton;
        [SerializeField]
        private Other.ElementHighlight _splitButton;
        [SerializeField]
        private Other.ElementHighlight _removeButton;

        private SelectionManager _select;

        public void SetInventory(IStorage storage)
        {
            _inventory.Initialize(storage);
        }

        public void SetBelt(IStorage storage)
        {
            _belt.Initialize(storage);
        }

        public void Listen(
            Action<int> onInventory,
            Action<int> onBelt,
            Action onUse,
            Action onSplit,
            Action onRemove,
            SelectionManager select)
        {
            _select = select;
            _inventory.Listen(onInventory);
            _belt.Listen(onBelt);
            _use.Listen(onUse);
            _split.Listen(onSplit);
            _remove.Listen(onRemove);
        }

        public override void Unlisten()
        {
            _inventory.Unlisten();
            _belt.Unlisten();
            _use.Unlisten();
            _split.Unlisten();
            _remove.Unlisten();
        }

        public void SetDublon(int count)
        {
            _dublon.text = count.ToString();
        }

        /// <summary>
        /// Redraws the belt, then the inventory, each from the storage given to SetBelt or
        /// SetInventory.
        /// </summary>
        public void Refresh()
        {
            _belt.Refresh();
            _inventory.Refresh();
        }

        /// <summary>
        /// true highlights the use button and false restores its default look. SetSplit and
        /// SetRemove follow the same rule for their own buttons.
        /// </summary>
        public void SetUse(bool actual)
        {
            if (actual)
            {
                _useButton.SetHighlight();
            }
            else
            {
                _useButton.SetDefault();
            }
        }

        public void SetSplit(bool actual)
        {
            if (actual)
            {
                _splitButton.SetHighlight();
            }
            else
            {
                _splitButton.SetDefault();
            }
        }

        public void SetRemove(bool actual)
        {
            if (actual)
            {
                _removeButton.SetHighlight();
            }
            else
            {
                _removeButton.SetDefault();
            }
        }

        public void Deselect()
        {
            _useButton.SetDefault();
            _splitButton.SetDefault();
            _removeButton.SetDefault();
        }
    }
}
