/*
 * Shows an IStorage as a grid of ItemCell objects taken from a pool that grows on demand and is
 * never shrunk here. Initialize sizes the visible pool to the storage. Refresh copies each storage
 * cell's item, count and selection into the matching view, and Listen reports clicks by cell
 * index. The hideable subclass adds hiding and showing of the whole grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Helpers;
using Containers;
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
	[RequireComponent(typeof(UIGrid))]
	public class ContainerDisplay : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private ItemCell _prefab;
		#endregion

		#region members
		private IStorage _storage;
		[Inject] private DiContainer _di;
		#endregion

		#region auxiliar members
		private UIGrid _grid;
		private Transform _container;
		private readonly List<ItemCell> _cells = new List<ItemCell>();
		#endregion

		#region public
		public void Initialize(IStorage storage)
		{
			_storage = storage;

			if (_grid == null)
			{
				_grid = GetComponent<UIGrid>();
				_container = transform;
			}
			
			Build(storage.Length);
		}

		private void Build(int count)
		{
			// All cells are deactivated first so Get hands them back in list order. For a pool of
			// 5 and a count of 3, cells 0 to 2 end up active; a later count of 7 reuses all 5 and
			// creates 2.
			foreach (var cell in _cells)
			{
				cell.Deactivate();
			}

			for (var i = 0; i < count; i++)
			{
				var cell = Get();
				cell.Clear();
				cell.Activate();
			}

			_grid.Reposition();
		}

		private ItemCell Get()
		{
			return _cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
		}

		private ItemCell Create()
		{
			var element = Instantiate(_prefab, _container).GetComponent<ItemCell>();
			// Instantiate bypasses Zenject, so the new cell's injected fields, such as its audio
			// player, are filled here.
			this._di.InjectGameObject(element.gameObject);
			_cells.Add(element);
			return element;
		}

		public void Refresh()
		{
			// Storage cell i is drawn into _cells[i]. This lines up because Build activates the
			// pool starting from index 0.
			for (var i = 0; i < _storage.Cells.Length; i++)
			{
				var cell = _storage.Cells[i];
				if (cell.Thing == null)
				{
					_cells[i].Clear();
				}
				else
				{
					_cells[i].Set(cell.Thing.Icon, cell.Quantity.ToString());
					if (cell.Selected)
					{
						_cells[i].Select();
					}
					else
					{
						_cells[i].Deselect();
					}
				}
			}
		}

		public void Listen(Action<int> onClick)
		{
			// Every pooled cell is wired, active or not, with its list position as the click
			// index.
			for (var i = 0; i < _cells.Count; i++)
			{
				_cells[i].Listen(i, onClick);
			}
		}

		public void Unlisten()
		{
			foreach (var cell in _cells)
			{
				cell.Unlisten();
			}
		}
		#endregion
	}

	public class ContainerDisplayHideable : ContainerDisplay
	{
		public void Close()
		{
			// Listeners are removed before hiding. Open does not restore them, so callers must
			// call Listen again.
			Unlisten();
			gameObject.SetActive(false);
		}

		public void Open()
		{
			gameObject.SetActive(true);
		}		
	}
}
