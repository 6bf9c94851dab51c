/*
 * Handle for one HUD marker: sets its icon through the atlas lookup, shows or hides its object,
 * places it in world space and destroys it. Size is the sprite's height, used for screen-edge
 * margins.
 */
using UnityEngine;

namespace Markers {
    public class MarkerPanel : MonoBehaviour {
        [SerializeField]
        private UIAtlas[] _atlases;

        [SerializeField]
        private UISprite _sprite;
        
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
    }
}
