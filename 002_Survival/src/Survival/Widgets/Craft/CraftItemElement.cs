/*
 * One recipe row showing a name, description, icon and a set of resource slots, plus a craft
 * button whose look follows the active flag. A click on the button plays a sound, then passes the
 * row index given to Listen to the owner's callback.
 */
using System;
using Other;
using UnityEngine;
using Zenject;

namespace Survival.Widgets.Craft
{
	public class CraftItemElement : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UILabel _name;
		[SerializeField] private UILabel _description;
		[SerializeField] private IconButton _icon;
		[SerializeField] private CraftResource[] _resources;
		[SerializeField] private CraftButton _craft;
		[SerializeField] private AudioClip _clickSound;
		[Inject]private AudioPlayer _player;
		#endregion
		
		#region members		
		private int _index;
		private Action<int> _onCraft;
		#endregion
		
		#region inner
		/// <summary>
		/// Data for one resource slot: the sprite, the amount needed and the amount held.
		/// </summary>
		public class Icon
		{
			public string Sprite;
			public int Total;
			public int Require;			
		}
		#endregion

		#region public
		public void Set(bool active, string header, string description, string icon, Icon[] resources)
		{
			// Only the button's look changes here; its click stays wired either way.
			if (active)
			{
				_craft.Activate();
			}
			else
			{
				_craft.Deactivate();
			}

			_name.text = header;
			_description.text = description;
			_icon.Set(icon);
			// Slots past the incoming resources are hidden, so with 2 resources and 4 slots, slots
			// 2 and 3 are turned off. Resources beyond the slot count are not shown.
			for (var i = 0; i < _resources.Length; i++)
			{
				if (i < resources.Length)
				{
					var unit = resources[i];
					_resources[i].Set(unit.Sprite, unit.Require, unit.Total);
				}
				else
				{
					_resources[i].Deactivate();
				}

			}
		}
		
		private void OnCraft()
		{
			_player.Play(_clickSound);
			_onCraft(_index);			
		}
		
		public void Listen(int index, Action<int> onCraft)
		{
			_index = index;
			_onCraft = onCraft;
			_craft.Listen(OnCraft);
		}

		public void Unlisten()
		{
			// -1 marks the row as unbound.
			_index = -1;
			_onCraft = null;
			_craft.Unlisten();
		}
		#endregion
	}
}
