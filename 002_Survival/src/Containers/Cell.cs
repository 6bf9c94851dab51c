using Things.Models;

namespace Containers
{
    /// <summary>
    /// One slot: a quantity of one item, or empty when Thing is null.
    /// </summary>
    public class Cell
    {
        public Item Thing { get; set; }
        public int Quantity { get; set; }
        public bool Selected { get; set; }

        public void Reset()
        {
            Thing = null;
            Quantity = 0;
            Selected = false;
        }
    }
}
