/*
 * Loads the Station data file and links each Consume and Result ingredient to its Item through
 * Items.Get. It then builds the one StationInstance exposed as Current. Items must be constructed
 * first, because the lookup depends on its dictionary.
 */
using System;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// The station the player uses, read from the Station data file.
    /// </summary>
    public class StationManager
    {
        public StationManager(Items items)
        {
            // Items.Get uses a dictionary indexer, so an ingredient whose uid is not in the Items
            // file throws here.
            var data = JsonUtility.FromJson<Data>(Resources.Load<TextAsset>("Station").text);
            foreach (var recipe in data.Recipes)
            {
                foreach (var ingredient in recipe.Consume)
                {
                    // Item is not serialized, so it is null after parsing until it is filled here.
                    // StationInstance.Refresh puts Result ingredients by this Item.
                    ingredient.Item = items.Get(ingredient.Thing);
                }

                foreach (var ingredient in recipe.Result)
                {
                    ingredient.Item = items.Get(ingredient.Thing);
                }
            }

            Current = new StationInstance(data.Id, data.Name, data.Input, data.Output, data.Recipes);
        }

        public StationInstance Current { get; private set; }

        [Serializable]
        private class Data
        {
            public int Id;
            public string Name;
            public int Input;
            public int Output;
            public StationRecipe[] Recipes;
        }
    }
}
