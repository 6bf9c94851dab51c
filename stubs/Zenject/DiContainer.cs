// Stand-in for Zenject's DiContainer: bindings, resolution (then the parent's), constructor/member injection, prefab instantiation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum BindSource
    {
        New,
        Instance,
        ComponentInHierarchy
    }

    internal enum BindScope
    {
        Transient,
        Single
    }

    internal class Binding
    {
        public readonly List<Type> Contracts = new List<Type>();
        public Type Concrete;
        public BindSource Source;
        public BindScope Scope;
        public object Instance;
        public bool NonLazy;
    }

    /// <summary>
    /// Zenject's binders also offer AsTransient, AsCached, WithId and FromMethod, among others;
    /// this stub offers only these calls, and a binding without AsSingle stays Transient.
    /// </summary>
    public class BindBuilder
    {
        internal readonly Binding Binding;

        internal BindBuilder(Binding binding)
        {
            Binding = binding;
        }

        public BindBuilder FromInstance(object instance)
        {
            Binding.Source = BindSource.Instance;
            Binding.Instance = instance;
            return this;
        }

        public BindBuilder FromComponentInHierarchy()
        {
            Binding.Source = BindSource.ComponentInHierarchy;
            return this;
        }

        public BindBuilder AsSingle()
        {
            Binding.Scope = BindScope.Single;
            return this;
        }

        public BindBuilder NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }
    }

    public class BindBuilder<TContract> : BindBuilder
    {
        internal BindBuilder(Binding binding) : base(binding)
        {
        }

        public BindBuilder<TContract> To<TConcrete>() where TConcrete : TContract
        {
            Binding.Concrete = typeof(TConcrete);
            return this;
        }
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly List<object> _resolved = new List<object>();
        private readonly List<Type> _context = new List<Type>();
        private readonly HashSet<Type> _constructing = new HashSet<Type>();
        /// <summary>
        /// Zenject disposes only objects bound to IDisposable through the container, but here every
        /// injected Component that implements IDisposable is gathered for disposal, whether bound
        /// or not.
        /// </summary>
        private readonly List<IDisposable> _views = new List<IDisposable>();
        private readonly DiContainer _parent;

        public DiContainer(DiContainer parent = null)
        {
            _parent = parent;
        }

        // Objects made or handed out by AsSingle bindings, in the order they were first resolved.
        internal IEnumerable<object> Resolved => _resolved;

        // Components this container injected that are IDisposable: disposed with their scene.
        internal IEnumerable<IDisposable> Views => _views;

        public BindBuilder<T> Bind<T>()
        {
            return new BindBuilder<T>(AddBinding(typeof(T), typeof(T)));
        }

        public BindBuilder Bind(Type type)
        {
            return new BindBuilder(AddBinding(type, type));
        }

        public BindBuilder BindInterfacesTo<T>()
        {
            var binding = AddBinding(null, typeof(T));
            binding.Contracts.AddRange(typeof(T).GetInterfaces());
            return new BindBuilder(binding);
        }

        public BindBuilder BindInterfacesAndSelfTo<T>()
        {
            var binding = AddBinding(typeof(T), typeof(T));
            binding.Contracts.AddRange(typeof(T).GetInterfaces());
            return new BindBuilder(binding);
        }

        public BindBuilder BindInstance<T>(T instance)
        {
            return Bind<T>().FromInstance(instance);
        }

        public BindBuilder DeclareSignal<T>()
        {
            return Bind<T>().AsSingle();
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            object result;
            if (!TryResolve(type, out result))
            {
                throw new ZenjectException($"Unable to resolve '{Name(type)}'{Needer()}: nothing is bound to it.");
            }
            return result;
        }

        public T TryResolve<T>() where T : class
        {
            object result;
            return TryResolve(typeof(T), out result) ? (T)result : null;
        }

        public T Instantiate<T>()
        {
            var instance = Construct(typeof(T));
            Inject(instance);
            return (T)instance;
        }

        public void Inject(object target)
        {
            var chain = new List<Type>();
            for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                chain.Insert(0, type);
            }
            if (target is Component && target is IDisposable view && !_views.Contains(view))
            {
                _views.Add(view);
            }
            _context.Add(target.GetType());
            try
            {
                foreach (var type in chain)
                {
                    foreach (var field in type.GetFields(Members).Where(IsInject))
                    {
                        field.SetValue(target, ResolveFor(field.FieldType));
                    }
                    foreach (var property in type.GetProperties(Members).Where(p => IsInject(p) && p.CanWrite))
                    {
                        property.SetValue(target, ResolveFor(property.PropertyType));
                    }
                }
                foreach (var type in chain)
                {
                    foreach (var method in type.GetMethods(Members).Where(m => IsInject(m) && !IsInjectOverride(m)))
                    {
                        var args = method.GetParameters().Select(p => ResolveFor(p.ParameterType)).ToArray();
                        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    }
                }
            }
            finally
            {
                _context.RemoveAt(_context.Count - 1);
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parent)
        {
            var original = prefab as GameObject ?? ((Component)prefab).gameObject;
            Engine.BeginLoad();
            try
            {
                var clone = Object.Instantiate(original, parent, false);
                InjectGameObject(clone);
                return clone;
            }
            finally
            {
                Engine.EndLoad();
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                Provide(binding);
            }
        }

        private Binding AddBinding(Type contract, Type concrete)
        {
            var binding = new Binding { Concrete = concrete };
            if (contract != null)
            {
                binding.Contracts.Add(contract);
            }
            _bindings.Add(binding);
            return binding;
        }

        private object ResolveFor(Type type)
        {
            return Resolve(type);
        }

        private bool TryResolve(Type type, out object result)
        {
            if (type == typeof(DiContainer))
            {
                result = this;
                return true;
            }
            var matches = _bindings.Where(b => b.Contracts.Contains(type)).ToList();
            if (matches.Count > 1)
            {
                throw new ZenjectException($"Found {matches.Count} bindings for '{Name(type)}'{Needer()}; expected one.");
            }
            if (matches.Count == 1)
            {
                result = Provide(matches[0]);
                return true;
            }
            if (type.IsArray)
            {
                var element = type.GetElementType();
                var all = _bindings.Where(b => b.Contracts.Contains(element)).ToList();
                var array = Array.CreateInstance(element, all.Count);
                for (int i = 0; i < all.Count; i++)
                {
                    array.SetValue(Provide(all[i]), i);
                }
                result = array;
                return true;
            }
            if (_parent != null)
            {
                return _parent.TryResolve(type, out result);
            }
            result = null;
            return false;
        }

        private object Provide(Binding binding)
        {
            if (binding.Scope == BindScope.Transient)
            {
                return Create(binding, null);
            }
            object single;
            if (binding.Source != BindSource.Instance
                && _singletons.TryGetValue(binding.Concrete, out single))
            {
                return single;
            }
            return Create(binding, instance =>
            {
                if (binding.Source != BindSource.Instance)
                {
                    _singletons[binding.Concrete] = instance;
                }
                if (!_resolved.Contains(instance))
                {
                    _resolved.Add(instance);
                }
            });
        }

        // store runs before member injection so that [Inject] members may refer back to a singleton being built.
        private object Create(Binding binding, Action<object> store)
        {
            switch (binding.Source)
            {
                case BindSource.Instance:
                    store?.Invoke(binding.Instance);
                    return binding.Instance;
                case BindSource.ComponentInHierarchy:
                    var component = SceneObjects.FindComponent(binding.Concrete);
                    if (component == null)
                    {
                        throw new ZenjectException($"No component of type '{Name(binding.Concrete)}' found in the scene{Needer()}.");
                    }
                    store?.Invoke(component);
                    return component;
                default:
                    var instance = Construct(binding.Concrete);
                    store?.Invoke(instance);
                    Inject(instance);
                    return instance;
            }
        }

        private object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Cannot create '{Name(type)}'{Needer()}: it is abstract or an interface; bind it with To<T>() or FromInstance.");
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ZenjectException($"Cannot create '{Name(type)}'{Needer()} with new: it is a Unity object; bind it FromComponentInHierarchy or FromInstance.");
            }
            if (!_constructing.Add(type))
            {
                throw new ZenjectException($"Circular dependency: '{Name(type)}' needs itself{Needer()}.");
            }
            _context.Add(type);
            try
            {
                var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var constructor = constructors.FirstOrDefault(IsInject)
                    ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                    ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
                if (constructor == null)
                {
                    return Activator.CreateInstance(type);
                }
                var args = constructor.GetParameters().Select(p => ResolveFor(p.ParameterType)).ToArray();
                return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            finally
            {
                _context.RemoveAt(_context.Count - 1);
                _constructing.Remove(type);
            }
        }

        private static bool IsInject(MemberInfo member)
        {
            return member.IsDefined(typeof(InjectAttribute), true);
        }

        private static bool IsInjectOverride(MethodInfo method)
        {
            var baseMethod = method.GetBaseDefinition();
            return baseMethod.DeclaringType != method.DeclaringType && IsInject(baseMethod);
        }

        private string Needer()
        {
            return _context.Count == 0 ? "" : " while building " + string.Join(" -> ", _context.Select(Name));
        }

        private static string Name(Type type)
        {
            var tick = type.Name.IndexOf('`');
            if (!type.IsGenericType || tick < 0)
            {
                return type.Name;
            }
            var name = type.Name.Substring(0, tick);
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(Name)) + ">";
        }
    }
}
