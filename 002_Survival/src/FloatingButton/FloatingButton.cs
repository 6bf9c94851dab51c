/*
 * Wraps one floating button object. The manager sets its icon through the atlas lookup, shows or
 * hides it, and moves it in world space each frame. It also attaches or removes a single click
 * callback and destroys the button.
 */
using UnityEngine;

namespace FloatingButton {
    public class FloatingButton : MonoBehaviour {
        [SerializeField]
        private UISprite _sprite;

        /// <summary>
        /// Sprite height in pixels; the view passes it on so screen-edge margins can be derived.
        /// </summary>
        public float Size => _sprite.height;

        public void SetIcon(string icon) {
            Other.UISupport.SetSprite(_sprite, icon);
        }

        public void Activate() {
            gameObject.SetActive(true);
        }

        public void Deactivate() {
            gameObject.SetActive(false);
        }

        public void SetPosition(Vector3 position) {
        	transform.position = position;
        }

        public void Destroy() {
            Destroy(gameObject);
        }

        public void Listen(System.Action onClick) {
            Acme.Helpers.EventListenerHelper.ListenClick(gameObject, onClick);
        }

        public void Unlisten() {
            Acme.Helpers.EventListenerHelper.UnlistenClick(gameObject);
        }
    }
}
