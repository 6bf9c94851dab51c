/*
 * A fixed row of cells, all created up front so no slot is null, with counting, putting and taking
 * by item uid. Put adds onto the first cell already holding that uid, otherwise onto the first
 * empty cell. Take drains matching cells from first to last.
 */
using Things.Models;

namespace Containers
{
    /// <summary>
    /// A storage of a fixed number of cells; a put stacks onto a cell of the same item, else fills
    /// the first empty cell.
    /// </summary>
    public class Storage : IStorage
    {
        private readonly string _uid;
        private readonly Cell[] _cells;

        public Storage(string uid, int length)
        {
            _uid = uid;
            _cells = new Cell[length];
            for (var i = 0; i < length; i++)
            {
                _cells[i] = new Cell();
            }
        }

        public string Uid
        {
            get { return _uid; }
        }

        public Cell[] Cells
        {
            get { return _cells; }
        }

        public int Length
        {
            get { return _cells.Length; }
        }

        public int Count(ThingType thing)
        {
            var count = 0;
            foreach (var cell in _cells)
            {
                if (cell.Thing != null && cell.Thing.Uid == thing.Uid)
                    count += cell.Quantity;
            }

            return count;
        }

        public void Put(Item item, int quantity)
        {
            // With no matching stack and no empty cell, the put does nothing and reports nothing.
            // A stack has no size limit.
            var target = FindStack(item.Uid) ?? FindEmpty();
            if (target == null)
                return;

            target.Thing = item;
            // += also works for an empty cell, whose Quantity is 0 after Reset or construction.
            target.Quantity += quantity;
        }

        public void Take(ThingType thing, int quantity)
        {
            foreach (var cell in _cells)
            {
                if (quantity == 0)
                    return;

                if (cell.Thing == null || cell.Thing.Uid != thing.Uid)
                    continue;

                // Takes up to the cell's amount. With cells of 3 and 4 and a take of 5, the first
                // empties and the second keeps 2. Asking for more than Count takes everything
                // without error.
                var taken = cell.Quantity < quantity ? cell.Quantity : quantity;
                cell.Quantity -= taken;
                quantity -= taken;
                // Reset clears Thing, so FindEmpty can reuse the emptied cell.
                if (cell.Quantity == 0)
                    cell.Reset();
            }
        }

        private Cell FindStack(string uid)
        {
            foreach (var cell in _cells)
            {
                if (cell.Thing != null && cell.Thing.Uid == uid)
                    return cell;
            }

            return null;
        }

        private Cell FindEmpty()
        {
            foreach (var cell in _cells)
            {
                if (cell.Thing == null)
                    return cell;
            }

            return null;
        }
    }
}
