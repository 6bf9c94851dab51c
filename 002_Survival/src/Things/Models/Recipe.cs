using System;
using Things.Enums;

namespace Things.Models
{
    /// <summary>
    /// Crafts the item whose uid is the recipe's Uid from its ingredients; tools are needed but kept.
    /// </summary>
    [Serializable]
    public class Recipe
    {
        public string Uid;
        public string Icon;
        public RecipeClass Kind;
        public int Order;
        public Ingredient[] Ingredients;
        public ThingType[] Tools;
    }
}
