// Stand-in for UnityEngine's script messages: Awake, OnEnable, OnDisable, OnDestroy sent by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds a script's message methods by name (any access, base types too), cached per type.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type type, string name, int args = 0)
        {
            if (cache.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return cache[(type, name, args)] = m;
        }

        /// <summary>Calls the message if the script has it; an exception is logged, as Unity does.</summary>
        public static void Send(Object c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                // Any message method that returns an IEnumerator is started as a coroutine here,
                // Awake and OnEnable included, while Unity's documentation says those two cannot
                // act as coroutines.
                if (m.Invoke(c, args.Length == 0 ? null : args) is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, c); }
        }
    }

    /// <summary>The order in which Unity sends a script's life messages.</summary>
    internal static class Lifecycle
    {
        /// <summary>Awake once, then OnEnable if enabled; Start is queued for the next frame.</summary>
        public static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable");
                if (!mb.started && !EngineHost.pendingStart.Contains(mb)) EngineHost.pendingStart.Add(mb);
            }
        }

        public static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb) || !mb.enableSent) return;
            mb.enableSent = false;
            Messages.Send(mb, "OnDisable");
        }

        /// <summary>An object's activeInHierarchy changed: messages for it and its active children.</summary>
        public static void ActiveChanged(GameObject go, bool active, bool destroying = false)
        {
            if (EngineHost.suspended > 0) return;
            if (!active) Scheduler.Stop(c => c.owner.gameObject == go);
            foreach (Component c in go.components.ToArray())
            {
                if (!destroying && active != go.activeInHierarchy) return;
                if (active) Activate(c); else Deactivate(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active, destroying);
        }

        /// <summary>Awake/OnEnable for objects made while messages were held back (loader, Instantiate).</summary>
        public static void ActivatePending()
        {
            if (EngineHost.suspended > 0) return;
            List<GameObject> list = EngineHost.pendingActivation.ToList();
            EngineHost.pendingActivation.Clear();
            foreach (GameObject go in list)
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy) Activate(c);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false, true);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c.awoken) Messages.Send(c, "OnDestroy");
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken && !c.destroyed) Messages.Send(c, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) Forget(c);
            go.destroyed = true;
            EngineHost.objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            Scheduler.Stop(x => x.owner == c);
            EngineHost.timers.RemoveAll(t => t.owner == c);
            EngineHost.pendingStart.Remove(c as MonoBehaviour);
        }
    }
}
