/*
 * Extension helpers for sprites: SetSprite picks the atlas before assigning a non-empty name, and
 * CorrectSize fits a sprite to 80% of a given size.
 */
using UnityEngine;

namespace Other {
    public static class UISupport {
        public static void SetSprite(this UISprite sprite, string spriteName) {
            if (spriteName != string.Empty) {
                sprite.atlas = SriptableObject.UIAtlases.GetAtlas(spriteName);
            }
            
            sprite.spriteName = spriteName;
        }

        public static void CorrectSize(this UISprite sprite, float size) {
            sprite.MakePixelPerfect();
            var scale = size / Mathf.Max(sprite.width, sprite.height);
            // Example: a 200×100 pixel-perfect sprite with size 50 gives scale 0.25, reduced to
            // 0.2, for a result of 40×20.
            scale -= 0.2f * scale;
            sprite.width = Mathf.RoundToInt(sprite.width * scale);
            sprite.height = Mathf.RoundToInt(sprite.height * scale);
        }
    }
}
