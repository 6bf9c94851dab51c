/*
 * Each enabled asset registers its FindAtlas on a static event, so GetAtlas can resolve a sprite
 * name to the first of that asset's atlases containing it. With no enabled asset the event is null
 * and GetAtlas throws; with several, the last subscriber's result is returned.
 */
using UnityEngine;
using Zenject;

namespace Other.SriptableObject {
    [CreateAssetMenu(menuName = "Other/UISupport", fileName = "Atlases")]
    public class UIAtlases : ScriptableObjectInstaller<UIAtlases> {
        [SerializeField]
        private UIAtlas[] _atlases;

        private delegate UIAtlas Atlas(string spriteName);

        private static event Atlas Get;

        private void OnEnable() {
            Get += FindAtlas;
        }

        private void OnDisable() {
            Get -= FindAtlas;
        }

        public override void InstallBindings() {
        }

        public UIAtlas FindAtlas(string spriteName) {
            foreach (var atlas in _atlases) {
                if (atlas.GetSprite(spriteName) != null) {
                    return atlas;
                }
            }

            throw new System.NullReferenceException($"Can't find atlas with sprite: {spriteName}");
        }

        public static UIAtlas GetAtlas(string spriteName) {
            return Get(spriteName);
        }
    }
}
