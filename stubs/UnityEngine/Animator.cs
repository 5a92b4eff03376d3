// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimationEvent and StateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    /// <summary>A state of the stand-in's controller, set up by the host (the scene's animator controller).</summary>
    public class AnimatorState
    {
        public string name, tag = "", next;    // next: state after this one ends (null: the default state)
        public float length = 1f;
        public bool loop;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    /// <summary>
    /// Keeps parameters and plays states: Play/CrossFade, a trigger (the state of its name unless
    /// transitions maps it) or a mapped "param=value" change enters a state at the next animator
    /// update (after Update). A state ends after its length and goes to its next state; its
    /// animation events are sent to the object's scripts, its behaviours get enter/update/exit.
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        /// <summary>The state entered first; it loops unless it is given a next state.</summary>
        public string defaultState = "Idle";
        public readonly Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        /// <summary>Trigger name, or "param=value" for bools and ints, to the state it leads to.</summary>
        public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorState current;
        string pending;
        float time;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }
        static string Name(int id) => names.TryGetValue(id, out string n) ? n : id.ToString();

        public AnimatorState State(string name) =>
            states.TryGetValue(name, out AnimatorState s) ? s : states[name] = new AnimatorState { name = name };

        /// <summary>
        /// Ignores layer and normalizedTime and always starts the state at time zero, unlike Unity;
        /// an unknown name makes an empty state through State instead of Unity's warning.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => pending = stateName;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(Name(stateNameHash));
        /// <summary>
        /// Switches at once with no blend, because the transition duration is ignored, unlike
        /// Unity's cross-fade.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => Play(stateName);

        /// <summary>
        /// A trigger is not stored until a transition uses it, as it is in Unity; here it picks the
        /// next state directly.
        /// </summary>
        public void SetTrigger(string name) => pending = transitions.TryGetValue(name, out string to) ? to : name;
        public void SetTrigger(int id) => SetTrigger(Name(id));
        public void SetBool(string name, bool value) => Set(name, value);
        public void SetBool(int id, bool value) => Set(Name(id), value);
        public bool GetBool(string name) => Get(name, false);
        public bool GetBool(int id) => Get(Name(id), false);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetInteger(int id, int value) => Set(Name(id), value);
        public int GetInteger(string name) => Get(name, 0);
        public int GetInteger(int id) => Get(Name(id), 0);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetFloat(int id, float value) => Set(Name(id), value);
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int id) => Get(Name(id), 0f);

        void Set(string name, object value)
        {
            parameters[name] = value;
            if (transitions.TryGetValue(name + "=" + value.ToString().ToLowerInvariant(), out string to)) pending = to;
        }
        T Get<T>(string name, T fallback) => parameters.TryGetValue(name, out object v) && v is T t ? t : fallback;

        /// <summary>
        /// layerIndex is ignored; there is only the one layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            current == null ? new AnimatorStateInfo(State(pending ?? defaultState), 0f) : new AnimatorStateInfo(current, time);

        bool Loops(AnimatorState s) => s.loop || (s.name == defaultState && s.next == null);

        internal override void Tick()
        {
            if (current == null && pending == null) pending = defaultState;
            if (pending != null)
            {
                string to = pending;
                pending = null;
                Enter(to);
                return;
            }
            float before = time, length = Math.Max(current.length, 1e-4f);
            time += Time.deltaTime * speed;
            bool ends = !Loops(current) && time >= current.length;
            AnimatorState state = current;
            foreach (AnimationEvent e in state.events.ToArray())
                if (Loops(state))
                {
                    for (float at = e.time + (float)Math.Ceiling((before - e.time) / length) * length; at < time; at += length) Fire(e);
                }
                else if (e.time >= before && (e.time < time || ends)) Fire(e);
            if (current != state) return;
            foreach (StateMachineBehaviour b in state.behaviours.ToArray())
                Call(() => b.OnStateUpdate(this, new AnimatorStateInfo(state, time), 0));
            if (ends && current == state && pending == null) Enter(state.next ?? defaultState);
        }

        void Enter(string name)
        {
            AnimatorState old = current;
            if (old != null)
                foreach (StateMachineBehaviour b in old.behaviours.ToArray())
                    Call(() => b.OnStateExit(this, new AnimatorStateInfo(old, time), 0));
            current = State(name);
            time = 0f;
            foreach (StateMachineBehaviour b in current.behaviours.ToArray())
                Call(() => b.OnStateEnter(this, new AnimatorStateInfo(current, 0f), 0));
        }

        /// <summary>Sends an animation event to the object's scripts, as Unity does.</summary>
        void Fire(AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                var m0 = Messages.Find(mb.GetType(), e.functionName, 0);
                var m1 = Messages.Find(mb.GetType(), e.functionName, 1);
                if (m0 != null) { received = true; Messages.Send(mb, e.functionName); }
                else if (m1 != null)
                {
                    received = true;
                    Type p = m1.GetParameters()[0].ParameterType;
                    object arg = p == typeof(float) ? e.floatParameter : p == typeof(int) ? e.intParameter
                        : p == typeof(string) ? e.stringParameter : p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                    Messages.Send(mb, e.functionName, arg);
                }
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animator '" + name + "' has no receiver!");
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name, tag;
        public float length { get; }
        public float normalizedTime { get; }
        public bool loop { get; }

        internal AnimatorStateInfo(AnimatorState s, float time)
        {
            name = s.name;
            tag = s.tag;
            length = s.length;
            loop = s.loop;
            normalizedTime = s.length > 0 ? time / s.length : 1f;
        }

        public bool IsName(string name) => name == this.name || name == "Base Layer." + this.name;
        public bool IsTag(string tag) => tag == this.tag;
        public int shortNameHash => Animator.StringToHash(name ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
        public int tagHash => Animator.StringToHash(tag ?? "");
    }

    public class AnimationEvent
    {
        public string functionName, stringParameter;
        public float time, floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
