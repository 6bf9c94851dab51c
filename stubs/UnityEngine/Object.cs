// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy, Find) and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _instanceId = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID() => _instanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override string ToString() => _destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, true, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, false, true);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Instantiate(original, parent, worldPositionStays, true);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Cloner.Instantiate(original, null, true, false);
            var t = Cloner.RootOf(clone)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, true, false);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, true);

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) =>
            Cloner.Instantiate(original, parent, worldPositionStays, true);

        // Immediate here (Unity waits for the end of the frame).
        public static void Destroy(Object obj) => Engine.DestroyObject(obj);

        public static void Destroy(Object obj, float t) => Engine.DestroyObject(obj);

        public static void DestroyImmediate(Object obj) => Engine.DestroyObject(obj);

        // Kept across scene loads (a root object), as in Unity's DontDestroyOnLoad scene.
        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject)._kept = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Engine.SceneComponents(false))
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            foreach (var go in Engine.SceneObjects(false))
            {
                if (type.IsInstanceOfType(go)) return go;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var c in Engine.SceneComponents(false))
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var c in Engine.SceneComponents(false))
            {
                if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        internal Object CloneShallow()
        {
            var o = (Object)MemberwiseClone();
            o._instanceId = ++_nextId;
            return o;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }
}
