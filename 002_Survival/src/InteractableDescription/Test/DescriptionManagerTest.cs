/*
 * At Start, instantiates each description prefab under this object and collects its
 * BaseDescription component in order. The array goes to a new DescriptionManager; a prefab without
 * that component leaves a null slot.
 */
using UnityEngine;
using InteractableDescription.Views;

namespace InteractableDescription.Test {
	public class DescriptionManagerTest : MonoBehaviour {
		[SerializeField]
		private GameObject[] _descriptions;

		private BaseDescription[] _instanced;

		private void Start() {
			_instanced = new BaseDescription[_descriptions.Length];
			var index = 0;

			foreach (var descriptionPrefab in _descriptions) {
				_instanced[index] = Instantiate(descriptionPrefab, transform).GetComponent<BaseDescription>();
				index ++;
			}

			new DescriptionManager(_instanced);
		}
	}
}
