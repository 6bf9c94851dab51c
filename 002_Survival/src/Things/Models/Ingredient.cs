using System;

namespace Things.Models
{
    /// <summary>
    /// An amount of one thing; Item is filled from the database when the ingredient is loaded.
    /// </summary>
    [Serializable]
    public class Ingredient
    {
        public ThingType Thing;
        public int Amount;

        [NonSerialized]
        public Item Item;
    }
}
