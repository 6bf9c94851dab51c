/*
 * Decides whether a station's cells hold enough of every Consume ingredient.
 */
using System;
using Containers;
using Things.Models;

namespace Survival.Models
{
    /// <summary>
    /// A station turns its Consume into its Result over Time seconds.
    /// </summary>
    [Serializable]
    public class StationRecipe
    {
        public Ingredient[] Consume;
        public Ingredient[] Result;
        public int Time;

        /// <summary>
        /// Quantities are summed across all cells holding the same uid. For example, needing 3 wood
        /// with stacks of 2 and 2 gives 4, so the check passes. An empty Consume always passes.
        /// </summary>
        public bool CanCreate(Cell[] cells)
        {
            foreach (var ingredient in Consume)
            {
                var count = 0;
                foreach (var cell in cells)
                {
                    if (cell.Thing != null && cell.Thing.Uid == ingredient.Thing.Uid)
                        count += cell.Quantity;
                }

                if (count < ingredient.Amount)
                    return false;
            }

            return true;
        }
    }
}
