/*
 * Stretches this rect over the nearest UIRoot each time it is enabled, or on demand from the
 * inspector's Apply menu item.
 */
using UnityEngine;

namespace Other {
    public class FullscreenAnchor : MonoBehaviour {
        [ContextMenu("Apply")]
        private void OnEnable() {
            var root = transform.GetComponentInParent<UIRoot>().transform;
            var rect = GetComponent<UIRect>();

            // Relative 0 pins to the root's left or bottom and 1 to its right or top, absolute 0
            // adds no pixel offset, and UpdateAnchors applies the result at once.
            rect.topAnchor.target = root;
            rect.topAnchor.absolute = 0;
            rect.topAnchor.relative = 1;
            
            rect.bottomAnchor.target = root;
            rect.bottomAnchor.absolute = 0;
            rect.bottomAnchor.relative = 0;
            
            rect.leftAnchor.target = root;
            rect.leftAnchor.absolute = 0;
            rect.leftAnchor.relative = 0;
            
            rect.rightAnchor.target = root;
            rect.rightAnchor.absolute = 0;
            rect.rightAnchor.relative = 1;
            
            rect.UpdateAnchors();
        }
    }
}
