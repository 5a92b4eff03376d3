// Stand-in for UnityEngine's scene loading: fills serialized fields by rule, since no scene file exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Wires serialized fields the way a scene would hold them: a component field gets a new child
    /// holding that component (wired the same way), a scene singleton one shared object, a reference
    /// back to an object being wired that object; GameObject/Transform fields a new child; assets a
    /// blank placeholder named after the field; [Serializable] classes a new instance; strings "";
    /// arrays/Lists of a game base type one inactive prefab of each concrete subclass, others empty.
    /// </summary>
    public static class SceneLoader
    {
        const int MaxDepth = 8;
        static readonly Dictionary<Type, Type[]> subclasses = new Dictionary<Type, Type[]>();

        /// <summary>A new root object holding T, wired, then Awake/OnEnable as Unity does.
        /// For a scene singleton that already exists, that one.</summary>
        public static T Create<T>(string name = null) where T : Component
        {
            if (IsSingleton(typeof(T)) && Object.Find(typeof(T), true).FirstOrDefault() is T existing) return existing;
            T c = null;
            Held(() =>
            {
                c = (T)new GameObject(name ?? typeof(T).Name).AddComponent(typeof(T));
                Wire(c, new List<Component>(), 0);
            });
            return c;
        }

        /// <summary>Applies the wiring rules to one component; what it creates gets Awake/OnEnable.</summary>
        public static void Wire(Component c) => Held(() => Wire(c, new List<Component>(), 0));

        static void Held(Action action)
        {
            EngineHost.suspended++;
            try { action(); }
            finally { EngineHost.suspended--; }
            Lifecycle.ActivatePending();
        }

        static void Wire(Component c, List<Component> stack, int depth)
        {
            stack.Add(c);
            WireFields(c, c, stack, depth);
            stack.RemoveAt(stack.Count - 1);
        }

        static void WireFields(object target, Component owner, List<Component> stack, int depth)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                object value = Make(f.FieldType, f.Name, owner, stack, depth);
                if (value != null) f.SetValue(target, value);
            }
        }

        static object Make(Type type, string name, Component owner, List<Component> stack, int depth)
        {
            if (type == typeof(string)) return "";
            if (depth >= MaxDepth) return null;
            if (type == typeof(GameObject)) return Child(name, owner);
            if (typeof(Component).IsAssignableFrom(type)) return MakeComponent(type, name, owner, stack, depth);
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                List<Component> items = Prefabs(type.GetElementType(), stack, depth);
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (Component item in Prefabs(type.GetGenericArguments()[0], stack, depth)) list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Cloner.New(type);
                asset.name = name;
                if (asset is ScriptableObject)
                {
                    WireFields(asset, owner, stack, depth + 1);
                    Messages.Send(asset, "Awake");
                }
                return asset;
            }
            if (!Cloner.IsPlainSerializable(type)) return null;
            object plain = Cloner.New(type);
            WireFields(plain, owner, stack, depth + 1);
            return plain;
        }

        static GameObject Child(string name, Component owner)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        static Component MakeComponent(Type type, string name, Component owner, List<Component> stack, int depth)
        {
            for (int i = stack.Count - 1; i >= 0; i--)
                if (type.IsInstanceOfType(stack[i])) return stack[i];
            if (type.IsAbstract) type = Subclasses(type).FirstOrDefault();
            if (type == null) return null;
            if (IsSingleton(type))
            {
                Component existing = (Component)Object.Find(type, true).FirstOrDefault();
                if (existing != null) return existing;
                Component single = new GameObject(type.Name).AddComponent(type);
                Wire(single, stack, 0);
                return single;
            }
            Component c = Child(name, owner).AddComponent(type);
            Wire(c, stack, depth + 1);
            return c;
        }

        /// <summary>One inactive prefab, outside the scene, per concrete subclass of a game type.</summary>
        static List<Component> Prefabs(Type type, List<Component> stack, int depth)
        {
            var list = new List<Component>();
            if (!typeof(Component).IsAssignableFrom(type) || type.Assembly != EngineHost.gameAssembly) return list;
            foreach (Type sub in Subclasses(type))
            {
                var go = new GameObject(sub.Name) { asset = true, _active = false };
                Component c = go.AddComponent(sub);
                Wire(c, stack, depth + 1);
                list.Add(c);
            }
            return list;
        }

        /// <summary>Concrete subclasses in the game's and the engine's assemblies, by name.</summary>
        static Type[] Subclasses(Type type)
        {
            if (subclasses.TryGetValue(type, out Type[] found)) return found;
            var assemblies = new[] { EngineHost.gameAssembly, typeof(Object).Assembly }.Where(a => a != null).Distinct();
            return subclasses[type] = assemblies.SelectMany(Types)
                .Where(t => t.IsSubclassOf(type) && !t.IsAbstract && !t.ContainsGenericParameters)
                .OrderBy(t => t.FullName).ToArray();
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>A type that keeps a static field or property of its own type.</summary>
        static bool IsSingleton(Type type)
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetFields(statics).Any(f => f.FieldType == type) || t.GetProperties(statics).Any(p => p.PropertyType == type))
                    return true;
            return false;
        }
    }
}
