/*
 * Grid of draggable cells that mirrors one storage. Initialize keeps the storage and builds one
 * active cell per slot, reusing inactive pooled cells before creating new ones. Refresh copies
 * each slot's icon, quantity and selection into the cell with the same index. Listen gives every
 * pooled cell its index, the callbacks and the storage, so it must run after Initialize. Unlisten
 * clears the callbacks again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Helpers;
using Containers;
using Containers.Models;
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
    public class DragContainerDisplay : MonoBehaviour
    {
        [SerializeField] private DraggableItemCell _prefab;

        private readonly List<DraggableItemCell> _cells = new List<DraggableItemCell>();

        private IStorage _storage;
        
        [Inject] private DiContainer _di;

        private UIGrid _grid;
        private Transform _container;

        public void Initialize(IStorage storage)
        {
            _storage = storage;
            // The grid and parent are looked up only on the first Initialize, and later calls
            // reuse them.
            if (_grid == null)
            {
                _grid = GetComponent<UIGrid>();
                _container = transform;
            }

            Build(storage.Length);
        }

        private void Build(int count)
        {
            // Every cell is hidden first and then exactly count cells are reactivated. With 10
            // pooled cells and 6 slots, cells 0 to 5 come back and 6 to 9 stay hidden. With 4
            // pooled cells and 6 slots, all 4 are reused and 2 are created.
            foreach (DraggableItemCell cell in _cells)
            {
                cell.Deactivate();
            }

            for (int i = 0; i < count; i++)
            {
                DraggableItemCell cell = Get();
                cell.Clear();
                cell.Activate();
            }

            _grid.Reposition();
        }

        private DraggableItemCell Get()
        {
            // Takes the first inactive cell in list order, so the active cells always form the
            // front of the list and a cell's list index equals its storage slot index.
            return _cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
        }

        private DraggableItemCell Create()
        {
            DraggableItemCell item = Instantiate(_prefab, _container, false).GetComponent<DraggableItemCell>();
            // Injection fills the cell's [Inject] fields, such as its audio player.
            _di.InjectGameObject(item.gameObject);
            _cells.Add(item);
            return item;
        }

        public void Refresh()
        {
            // Cells are indexed by storage slot, so this relies on the cell list having been built
            // for this storage.
            for (int i = 0; i < _storage.Cells.Length; i++)
            {
                Cell cell = _storage.Cells[i];
                if (cell.Thing == null)
                {
                    _cells[i].Clear();
                    continue;
                }

                _cells[i].Set(cell.Thing.Icon, cell.Quantity.ToString());
                if (cell.Selected)
                {
                    _cells[i].Select();
                    continue;
                }

                _cells[i].Deselect();
            }
        }

        public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, DragItem dragItem)
        {
            // Inactive pooled cells are bound as well, each with its list index.
            for (int i = 0; i < _cells.Count; i++)
            {
                _cells[i].Listen(i, onClick, onDrag, dragItem, _storage);
            }
        }

        public void Unlisten()
        {
            foreach (DraggableItemCell cell in _cells)
            {
                cell.Unlisten();
            }
        }
    }
}
