/*
 * On Awake, clears the target of all four anchors on this rect so it no longer follows anchor
 * targets.
 */
using UnityEngine;

namespace Other {
    public class DropAnchor : MonoBehaviour {
        private void Awake() {
            var rect = GetComponent<UIRect>();
            rect.topAnchor.target = null;
            rect.leftAnchor.target = null;
            rect.rightAnchor.target = null;
            rect.bottomAnchor.target = null;
        }
    }
}
