/*
 * The player's 20-cell storage under the uid "Inventory". Put by uid resolves the Item through
 * Items.Get, then uses the base Storage stacking put.
 */
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// The player's inventory.
    /// </summary>
    public class StackContainer : Storage
    {
        private readonly Items _items;

        public StackContainer(Items items) : base("Inventory", 20)
        {
            _items = items;
        }

        public void Put(string uid, int quantity)
        {
            Put(_items.Get(new ThingType(uid)), quantity);
        }
    }
}
