/*
 * Inventory panel that combines two storage grids (the main inventory and the belt), a coin
 * counter, and use, split and remove buttons with highlight states. SetInventory and SetBelt build
 * the grids. Listen wires every cell and button to the caller's callbacks and shares one DragItem
 * between both grids. Refresh redraws both grids. The SetUse, SetSplit and SetRemove methods
 * toggle each button's highlight, and Deselect returns all three to default.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Controllers;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
    public class DragInventory : AbstractPanel
    {
        [SerializeField] private DragContainerDisplay _inventory;
        [SerializeField] private DragContainerDisplay _belt;
        [SerializeField] private UILabel _dublon;
        [SerializeField] private SimpleButton _use;
        [SerializeField] private SimpleButton _split;
        [SerializeField] private SimpleButton _remove;
        [SerializeField] private ElementHighlight _useButton;
        [SerializeField] private ElementHighlight _splitButton;
        [SerializeField] private ElementHighlight _removeButton;
        private SelectionManager _select;

        public void SetInventory(IStorage storage)
        {
            _inventory.Initialize(storage);
        }

        public void SetBelt(IStorage storage)
        {
            _belt.Initialize(storage);
        }

        /// <summary>
        /// Must follow SetInventory and SetBelt, because each grid binds only the cells it has
        /// already created. The grid callbacks receive the slot index and its storage, so one
        /// handler can tell which grid fired.
        /// </summary>
        public void Listen(Action<int, IStorage> onInventory, Action<int, IStorage> onInventoryDrag,
            Action<int, IStorage> onBelt, Action<int, IStorage> onBeltDrag, Action onUse, Action onSplit,
            Action onRemove, SelectionManager select, DragItem dragItem)
        {
            _select = select;
            _inventory.Listen(onInventory, onInventoryDrag, dragItem);
            _belt.Listen(onBelt, onBeltDrag, dragItem);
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

        public void Refresh()
        {
            _belt.Refresh();
            _inventory.Refresh();
        }

        /// <summary>
        /// Shows the coin count as plain digits.
        /// </summary>
        public void SetDublon(int count)
        {
            _dublon.text = count.ToString();
        }

        /// <summary>
        /// True highlights the use button and false restores its default look. SetSplit and
        /// SetRemove follow the same rule.
        /// </summary>
        public void SetUse(bool actual)
        {
            if (actual)
            {
                _useButton.SetHighlight();
                return;
            }

            _useButton.SetDefault();
        }

        public void SetSplit(bool actual)
        {
            if (actual)
            {
                _splitButton.SetHighlight();
                return;
            }

            _splitButton.SetDefault();
        }

        public void SetRemove(bool actual)
        {
            if (actual)
            {
                _removeButton.SetHighlight();
                return;
            }

            _removeButton.SetDefault();
        }

        public void Deselect()
        {
            _useButton.SetDefault();
            _splitButton.SetDefault();
            _removeButton.SetDefault();
        }
    }
}
