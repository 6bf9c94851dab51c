/*
 * Fills a recipe row's consume and result sprite-and-label pairs from two ingredient arrays.
 * Entries past index 0 are not displayed, and each array needs at least one element or the
 * indexing throws.
 */
using Other;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
	public class StationRecipeElement : MonoBehaviour
	{
        [SerializeField]
        private GameObject _itemIcon;

        [Header("Consume")]
		[SerializeField]
		private UISprite _consume;
        [SerializeField]
        private UILabel _amount;

        [Header("Result")]
        [SerializeField]
        private UISprite _result;
		[SerializeField]
		private UILabel _quantity;

		/// <summary>
		/// Shows the first consumed and the first resulting item with their amounts.
		/// </summary>
		public void Set(Things.Models.Ingredient[] consumes, Things.Models.Ingredient[] results)
		{
			// The icons come from each ingredient's resolved Item, so Item must already be set on
			// the ingredients passed in.
			UISupport.SetSprite(_consume, consumes[0].Item.Icon);
			_amount.text = consumes[0].Amount.ToString();
			UISupport.SetSprite(_result, results[0].Item.Icon);
			_quantity.text = results[0].Amount.ToString();
		}
	}
}
