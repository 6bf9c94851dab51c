using System;

namespace Containers.Models
{
    /// <summary>
    /// A saved cell: the item uid (empty for an empty cell) and its quantity.
    /// </summary>
    [Serializable]
    public class CellData
    {
        public string U;
        public int Q;
    }
}
