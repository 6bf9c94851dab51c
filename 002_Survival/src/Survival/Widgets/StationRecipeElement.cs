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
		/// Draws nothing; the fields above stay as set in the scene.
		/// </summary>
		public void Set(Things.Models.Ingredient[] consumes, Things.Models.Ingredient[] results)
		{
			
		}
	}
}
