/*
 * Switches a group of UI elements between highlighted and default looks. Each Element either swaps
 * its sprite by name or, with UseColor, tints its sprite and label. ElementHighlight applies the
 * change to every element in its array.
 */
using System;
using UnityEngine;

namespace Other {
    [Serializable]
    public class Element {
        public UISprite Sprite;
        public UILabel Text;
        public string HighlightSprite;
        public string DefaultSprite;
        public bool UseColor;
        public Color HighlightColor;
        public Color DefaultColor;

        public void SetHighlight() {
            // Sprite mode leaves the label untouched and needs Sprite to be set. Color mode, by
            // contrast, skips a missing sprite or label.
            if (!UseColor) {
                UISupport.SetSprite(Sprite, HighlightSprite);
                return;
            }

            if (Sprite) {
                Sprite.color = HighlightColor;
            }

            if (Text) {
                Text.color = HighlightColor;
            }
        }

        public void SetDefault() {
            if (!UseColor) {
                UISupport.SetSprite(Sprite, DefaultSprite);
                return;
            }

            if (Sprite) {
                Sprite.color = DefaultColor;
            }

            if (Text) {
                Text.color = DefaultColor;
            }
        }
    }

    public class ElementHighlight : MonoBehaviour {
        [SerializeField]
        private Element[] Elements;

        public void SetHighlight() {
            foreach (var element in Elements) {
                element.SetHighlight();
            }
        }

        public void SetDefault() {
            foreach (var element in Elements) {
                element.SetDefault();
            }
        }
    }
}
