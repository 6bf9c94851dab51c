/*
 * Builds an InteractableManager at Start and initializes it. It then registers select components
 * by dotted path and a second key, in the listed order, including a deeper path before its shorter
 * prefix.
 */
using UnityEngine;

namespace InteractableInterface {
	public class GameEnvironmentTest : MonoBehaviour {
		public InteractableManager InteractableManager;

		private void Start () {
			InteractableManager = new InteractableManager();
			InteractableManager.Init();

			InteractableManager.AddSelectComponent("w1", "I1");
			InteractableManager.AddSelectComponent("w1.w1", "I222");
			InteractableManager.AddSelectComponent("w1.w11", "Q");
			InteractableManager.AddSelectComponent("w2", "I4");
			InteractableManager.AddSelectComponent("w2.w2.w2", "I111");
			InteractableManager.AddSelectComponent("w2.w2", "I3");
			InteractableManager.AddSelectComponent("w3", "I1");
			InteractableManager.AddSelectComponent("w3.w3", "I4");
		}
	}
}
