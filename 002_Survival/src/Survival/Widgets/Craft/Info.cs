/*
 * Detail panel for a craftable item, with name, icon, type, description, count and weight, an
 * ingredient list and plus, minus and craft buttons. Set, Count and Ingredients each return the
 * panel, so they can be chained in one expression.
 */
using System;
using Acme.Helpers;
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class Info : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UILabel _name;
		[SerializeField] private UISprite _icon;
		[SerializeField] private UILabel _type;
		[SerializeField] private UILabel _count;
		[SerializeField] private UILabel _weight;
		[SerializeField] private UILabel _description;
		[SerializeField] private RectButton _plus;
		[SerializeField] private RectButton _minus;
		[SerializeField] private RectButton _craft;
		[SerializeField] private Ingredient[] _ingredients;
		[SerializeField] private UIGrid _ingredientsContainer;
		#endregion

		#region public
		public void Listen(Action onPlus, Action onMinus, Action onCraft)
		{
			_plus.Listen(onPlus);
			_minus.Listen(onMinus);
			_craft.Listen(onCraft);
		}

		public void Unlisten()
		{
			_plus.Unlisten();
			_minus.Unlisten();
			_craft.Unlisten();			
		}

		public Info Set(string icon, string name, string type, string description)
		{
			_icon.spriteName = icon;
			_name.text = name;
			_type.text = type;
			_description.text = description;
			return this;
		}

		public Info Count(int count, float weight)
		{
			_count.text = count.ToString();
			// "0.#" keeps at most one decimal place: 2.0 shows as 2 and 1.46 as 1.5.
			_weight.text = weight.ToString("0.#");
			return this;
		}

		public Info Ingredients(Things.Models.Ingredient[] ingredients, int count)
		{
			// A count below 1 is raised to 1, so a count of 0 still shows the amounts for one
			// craft. An ingredient with amount 2 and count 3 shows 6.
			count = Mathf.Max(1, count);
			for (var i = 0; i < ingredients.Length; i++)
			{
				_ingredients[i].Set(ingredients[i].Item.Icon, ingredients[i].Amount * count);
				_ingredients[i].Activate();
			}

			// Slots past the recipe's ingredients are hidden, and Reposition closes the gaps they
			// leave in the grid.
			for (var i = ingredients.Length; i < _ingredients.Length; i++)
			{
				_ingredients[i].Deactivate();
			}

			_ingredientsContainer.Reposition();
			
			return this;
		}

		#endregion

	}
}
