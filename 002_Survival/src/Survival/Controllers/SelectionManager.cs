/*
 * Holds at most one selected cell, as a storage and an index, and routes clicks and drags through
 * it. A first click on a non-empty cell that passes the selection filter selects it. The next
 * click, or any drag onto a cell, tries to move the selection there through the put filter and
 * then deselects, whether or not anything moved. Both filters get a CellContainer for the storage,
 * either the registered one or one made on the spot. Every click or drag ends by calling the
 * change listeners.
 */
using System;
using System.Collections.Generic;
using Containers;

namespace Survival.Controllers
{
    /// <summary>
    /// The selected cell across the open storages: a click selects a cell, a second click (or a
    /// drop) moves the selected cell there, stacking onto the same item or swapping with another.
    /// </summary>
    public class SelectionManager
    {
        private readonly Dictionary<IStorage, CellContainer> _containers = new Dictionary<IStorage, CellContainer>();

        private Func<Cell, int, CellContainer, bool> _filter;
        private Func<Cell, int, CellContainer, bool> _putFilter;
        private Action _onChange;

        /// <summary>
        /// Null means nothing is selected. _index counts only while _storage is set.
        /// </summary>
        private IStorage _storage;
        private int _index;

        public void Filter(Func<Cell, int, CellContainer, bool> filter)
        {
            _filter = filter;
        }

        public void PutFilter(Func<Cell, int, CellContainer, bool> filter)
        {
            _putFilter = filter;
        }

        public void Listen(Action onChange)
        {
            _onChange += onChange;
        }

        public void Unlisten(Action onChange)
        {
            _onChange -= onChange;
        }

        public void Register(IStorage storage)
        {
            _containers[storage] = new CellContainer(storage);
        }

        /// <summary>
        /// A selection inside the storage is dropped with it.
        /// </summary>
        public void Unregister(IStorage storage)
        {
            _containers.Remove(storage);
            if (_storage == storage)
                Deselect();
        }

        public void Refresh()
        {
            if (_onChange != null)
                _onChange();
        }

        public void OnClick(int index, IStorage storage)
        {
            var cell = storage.Cells[index];
            if (_storage == null)
            {
                // An empty cell can't be selected. Clicking it with nothing selected changes
                // nothing but still refreshes.
                if (cell.Thing != null && Allows(_filter, cell, index, storage))
                {
                    _storage = storage;
                    _index = index;
                    cell.Selected = true;
                }
            }
            else
            {
                Drop(index, storage);
            }

            Refresh();
        }

        public void OnDrag(int index, IStorage storage)
        {
            // A drag with nothing selected only refreshes.
            if (_storage != null)
                Drop(index, storage);

            Refresh();
        }

        private void Drop(int index, IStorage storage)
        {
            var source = _storage.Cells[_index];
            var target = storage.Cells[index];
            // The selected cell may have been emptied meanwhile (by a craft, say): then nothing moves.
            if (source != target && source.Thing != null && Allows(_putFilter, target, index, storage))
                Move(source, target);

            Deselect();
        }

        private static void Move(Cell source, Cell target)
        {
            // An empty target or the same item merges the whole source stack into the target: 3
            // wood onto 4 wood gives 7 and an empty source.
            if (target.Thing == null || target.Thing.Uid == source.Thing.Uid)
            {
                target.Thing = source.Thing;
                target.Quantity += source.Quantity;
                source.Reset();
                return;
            }

            // Different items swap item and quantity between the two cells. Selected flags stay
            // with their cells, and Drop then clears the source's.
            var thing = target.Thing;
            var quantity = target.Quantity;
            target.Thing = source.Thing;
            target.Quantity = source.Quantity;
            source.Thing = thing;
            source.Quantity = quantity;
        }

        private void Deselect()
        {
            // Clears the flag on the cell at the selected position, which after a move is the
            // source cell.
            _storage.Cells[_index].Selected = false;
            _storage = null;
        }

        private bool Allows(Func<Cell, int, CellContainer, bool> filter, Cell cell, int index, IStorage storage)
        {
            // With no filter set, every cell is allowed.
            if (filter == null)
                return true;

            CellContainer container;
            // An unregistered storage still gets a fresh container, so the filter always receives
            // one.
            if (!_containers.TryGetValue(storage, out container))
                container = new CellContainer(storage);

            return filter(cell, index, container);
        }
    }
}
