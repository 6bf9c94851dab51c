/*
 * Parses the Items file once, in the constructor, and indexes the items by uid. It fills each
 * recipe ingredient's Item from that index. Get serves both this class and StationManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// The item and recipe database, read from the Items data file.
    /// </summary>
    public class Items
    {
        private readonly Dictionary<string, Item> _items = new Dictionary<string, Item>();

        public Recipe[] Recipes { get; private set; }

        public Items()
        {
            var data = JsonUtility.FromJson<Data>(Resources.Load<TextAsset>("Items").text);
            foreach (var item in data.Items)
            {
                // Assignment by key means a later entry with a duplicate uid replaces the earlier
                // one.
                _items[item.Uid] = item;
            }

            Recipes = data.Recipes;
            foreach (var recipe in Recipes)
            {
                foreach (var ingredient in recipe.Ingredients)
                {
                    // Only Ingredients are resolved; Tools stay bare ThingType values.
                    ingredient.Item = Get(ingredient.Thing);
                }
            }
        }

        public Item Get(ThingType thing)
        {
            // The dictionary indexer throws KeyNotFoundException for a uid not present in the
            // file.
            return _items[thing.Uid];
        }

        [Serializable]
        private class Data
        {
            public Item[] Items;
            public Recipe[] Recipes;
        }
    }
}
