using System.Linq;
using Containers;

namespace Survival.Models
{
    /// <summary>
    /// A station: when idle and its input holds a recipe's Consume, it starts that recipe; when the
    /// recipe's time has passed it takes the consumed items from the input and puts the results into
    /// the output.
    /// </summary>
    public class StationInstance
    {
        private readonly Storage _input;
        private readonly Storage _output;

        public StationInstance(int id, string name, int inputs, int outputs, StationRecipe[] recipes)
        {
            Name = name;
            Recipes = recipes;
            Manufacture = new Manufacture();
            _input = new Storage("Input." + id, inputs);
            _output = new Storage("Output." + id, outputs);
        }

        public string Name { get; private set; }
        public StationRecipe[] Recipes { get; private set; }
        public Manufacture Manufacture { get; private set; }

        public IStorage StorageInput
        {
            get { return _input; }
        }

        public IStorage StorageOutput
        {
            get { return _output; }
        }

        /// <summary>
        /// now is in seconds; a recipe whose input is taken away before it ends stops.
        /// </summary>
        public void Refresh(long now)
        {
            var recipe = Manufacture.Recipe;
            if (recipe != null && !recipe.CanCreate(_input.Cells))
                recipe = null;

            if (recipe == null)
            {
                recipe = Recipes.FirstOrDefault(x => x.CanCreate(_input.Cells));
                Manufacture.Recipe = recipe;
                Manufacture.Start = now;
                Manufacture.Estimaged = 0;
                if (recipe == null)
                    return;
            }

            var end = Manufacture.Start + recipe.Time;
            if (now < end)
            {
                Manufacture.Estimaged = end - now;
                return;
            }

            foreach (var ingredient in recipe.Consume)
            {
                _input.Take(ingredient.Thing, ingredient.Amount);
            }

            foreach (var ingredient in recipe.Result)
            {
                _output.Put(ingredient.Item, ingredient.Amount);
            }

            Manufacture.Recipe = null;
            Manufacture.Estimaged = 0;
        }
    }
}
