// Stand-in for Zenject's scene search: scene components (inactive too, no assets) through the engine stand-in.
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
            return Engine.SceneComponents(true).OfType<MonoBehaviour>().ToList();
        }

        public static Component FindComponent(Type type)
        {
            return Engine.SceneComponents(true).FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
