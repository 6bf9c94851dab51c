// Stand-in for Zenject's scene search: scene components (inactive too, no assets, none kept across loads) through the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    internal static class SceneObjects
    {
        public static List<MonoBehaviour> MonoBehaviours()
        {
            return Components().OfType<MonoBehaviour>().ToList();
        }

        public static Component FindComponent(Type type)
        {
            return Components().FirstOrDefault(type.IsInstanceOfType);
        }

        private static IEnumerable<Component> Components()
        {
            return Engine.SceneComponents(true).Where(c => !c.transform.root.gameObject._kept);
        }
    }
}
