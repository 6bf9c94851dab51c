using System;
using System.Collections.Generic;
using Containers.Models;
using Things.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// The player's save, kept under "Player.Data".
    /// </summary>
    public static class SaveGameManager
    {
        [Serializable]
        public class PlayerJson
        {
            public List<ContainerJson> Containers = new List<ContainerJson>();
            public List<Ingredient> SavedItems = new List<Ingredient>();
            public RespawnType RespawnType;
            public string Death;
            public int Dublon;
        }

        /// <summary>
        /// The cells of one saved container.
        /// </summary>
        [Serializable]
        public class ContainerJson
        {
            public List<CellData> C = new List<CellData>();
        }
    }
}
