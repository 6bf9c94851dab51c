/*
 * Check tests the player's inventory against a recipe scaled by the quantity. Apply takes the
 * scaled ingredients, adds that quantity of the recipe's item, and fires ItemCrafted. Apply does
 * not test amounts itself, so callers run Check first.
 */
using Containers.Controllers;
using Survival.Signals;
using Things.Models;

namespace Things
{
    /// <summary>
    /// Crafts recipes from the player's inventory: the ingredients are taken, the tools stay.
    /// </summary>
    public class CraftingQueue
    {
        private readonly StackContainer _inventory;
        private readonly ItemCrafted _onItemCrafted;

        public CraftingQueue(StackContainer inventory, ItemCrafted onItemCrafted)
        {
            _inventory = inventory;
            _onItemCrafted = onItemCrafted;
        }

        public bool Check(Recipe recipe, int quantity)
        {
            foreach (var ingredient in recipe.Ingredients)
            {
                // Ingredient amounts scale with the quantity: 2 sticks per craft times 3 crafts
                // needs 6 sticks.
                if (_inventory.Count(ingredient.Thing) < ingredient.Amount * quantity)
                    return false;
            }

            foreach (var tool in recipe.Tools)
            {
                // A tool only has to be present, one of it whatever the quantity, and Apply never
                // takes it.
                if (_inventory.Count(tool) < 1)
                    return false;
            }

            return true;
        }

        public void Apply(Recipe recipe, int quantity)
        {
            foreach (var ingredient in recipe.Ingredients)
            {
                _inventory.Take(ingredient.Thing, ingredient.Amount * quantity);
            }

            // The product is stored under the recipe's Uid, so the recipe and its item share one
            // uid.
            _inventory.Put(recipe.Uid, quantity);
            _onItemCrafted.Fire();
        }
    }
}
