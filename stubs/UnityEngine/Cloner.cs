// Stand-in for UnityEngine's Instantiate: copies an object tree with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The clone of a GameObject (or of a component's object) named "&lt;name&gt;(Clone)";
        /// references into the source tree point into the clone. Awake/OnEnable follow if it is active.</summary>
        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            EngineHost.suspended++;
            try
            {
                if (source == null)
                {
                    Object asset = (Object)New(original.GetType());
                    CopyFields(original, asset, map, typeof(Object));
                    asset.name = original.name + "(Clone)";
                    return asset;
                }
                GameObject root = CopyTree(source, null, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map, typeof(MonoBehaviour));
                root.name = source.name + "(Clone)";
                if (parent == null || worldPositionStays)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
                root.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { EngineHost.suspended--; }
            Lifecycle.ActivatePending();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, _active = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToArray())
            {
                var copy = (Component)New(c.GetType());
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go, map);
            return go;
        }

        /// <summary>Copies the fields Unity serializes; the engine stand-in's own classes copy all their fields.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stop, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(own || IsSerialized(f))) continue;
                    object v = CopyValue(f.GetValue(src), map, own, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool lenient, int depth)
        {
            // A struct is returned whole, so Object references inside it keep pointing into the
            // source, unlike Unity, which remaps them to the clone.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type type = v.GetType();
            if (v is Array a && type.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, lenient, depth);
                    if (e == Skip) return lenient ? v : Skip;
                    copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, lenient, depth);
                    if (e == Skip) return lenient ? v : Skip;
                    copy.Add(e);
                }
                return copy;
            }
            if (IsPlainSerializable(type) && depth < 10)
            {
                object copy = New(type);
                CopyFields(v, copy, map, typeof(object), depth + 1);
                return copy;
            }
            return lenient ? v : Skip;
        }

        /// <summary>Public or [SerializeField] instance fields, not [NonSerialized] nor readonly.</summary>
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>A [Serializable] class of the game or the engine (not a .NET collection or a delegate).</summary>
        internal static bool IsPlainSerializable(Type type) =>
            type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
            && !typeof(Object).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System");

        internal static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }
    }
}
