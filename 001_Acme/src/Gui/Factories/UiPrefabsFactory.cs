/*
 * Creates instances of one UI prefab as children of the scene's UIRoot and returns the component
 * of type T from each new instance.
 */
using UnityEngine;
using Zenject;

namespace Acme.Gui.Factories
{
    public class UiPrefabsFactory<T> : IFactory<T> where T : Object
    {
        private readonly UIRoot _root;
        private readonly DiContainer _container;
        private readonly T _prefab;

        [Inject]
        public UiPrefabsFactory(UIRoot root, DiContainer container, T prefab)
        {
            _root = root;
            _container = container;
            _prefab = prefab;
        }

        public T Create()
        {
            var instance = _container.InstantiatePrefab(_prefab, _root.transform);
            // The new object takes the root's layer, so it sits on the same layer as the rest of
            // the UI under that root.
            instance.layer = _root.gameObject.layer;
            return instance.GetComponent<T>();
        }
    }
}
