/*
 * A saved cell list, built empty or from ingredients. Each ingredient becomes, in order, a
 * CellData holding its thing's uid and its amount. AddRange appends further cells.
 */
using System.Collections.Generic;
using Things.Models;

namespace Containers.Models
{
    public class CellsData
    {
        public List<CellData> Cells = new List<CellData>();

        public CellsData()
        {
        }

        public CellsData(Ingredient[] ingredients)
        {
            foreach (var ingredient in ingredients)
            {
                Cells.Add(new CellData { U = ingredient.Thing.Uid, Q = ingredient.Amount });
            }
        }

        public void AddRange(IEnumerable<CellData> cells)
        {
            Cells.AddRange(cells);
        }
    }
}
