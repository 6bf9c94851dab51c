/*
 * Fills the inventory info panel with the player's name, level, health, bleed, hunger and thirst.
 * It also hands the equipment storage, its cell and drag callbacks and the drag item to a drag
 * container display, which Refresh redraws.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
    public class InventoryInfoPanel : AbstractPanel
    {
        [SerializeField]
        private UILabel _playerName;
        [SerializeField]
        private UILabel _level;
        [SerializeField]
        private UISlider _health;
        [SerializeField]
        private UILabel _healthAmount;
        [SerializeField]
        private UILabel _bleed;
        [SerializeField]
        private UILabel _hunger;
        [SerializeField]
        private UILabel _thirst;
        [SerializeField]
        private DragContainerDisplay _items;

        public void SetEquipment(IStorage storage)
        {
            _items.Initialize(storage);
        }

        public void Listen(Action<int, IStorage> onCell, Action<int, IStorage> onDrag, DragItem dragItem)
        {
            _items.Listen(onCell, onDrag, dragItem);
        }

        public void Set(string playerName, int level, float health, int bleed, int hunger, int thirst)
        {
            _playerName.text = playerName;
            _level.text = level.ToString();
            _health.value = health;
            // Health is a 0–1 fraction. The slider takes it directly, and the label shows it as a
            // truncated percentage, so 0.756 shows as 75.
            _healthAmount.text = ((int)(health * 100)).ToString();
            _bleed.text = bleed.ToString();
            _hunger.text = hunger.ToString();
            _thirst.text = thirst.ToString();
        }

        public void Refresh()
        {
            _items.Refresh();
        }
    }
}
