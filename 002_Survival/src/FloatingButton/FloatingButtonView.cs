/*
 * Hosts the floating buttons. It creates each one from a prefab under its own transform and
 * supplies the camera, the player transform and the button size used for placement.
 */
using UnityEngine;
using Acme.Gui.Abstractions;

namespace FloatingButton {
    public class FloatingButtonView : AbstractPanel {
        [SerializeField]
        private FloatingButton _buttonPrefab;

        private Camera _camera;

        /// <summary>
        /// Camera.main is looked up once and cached on first use.
        /// </summary>
        public Camera MainCamera => _camera ?? (_camera = Camera.main);

        public Transform Player => MainCamera.transform;

        public float ButtonSize => _buttonPrefab.Size;

        public FloatingButton CreateButton() {
        	return Instantiate(_buttonPrefab, transform, false);
        }
    }

    public class FloatingButtonParameters {
        public string Uid;
        public string Sprite;
        public Vector3 Position;
        public float DrawDistance;

        public FloatingButtonParameters(string uid, string sprite, Vector3 position, float drawDistance) {
    		Uid = uid;
    		Sprite = sprite;
    		Position = position;
    		DrawDistance = drawDistance;
    	}
    }
}
