// Stand-in for UnityEngine's player loop: the host (player, tests) runs frames of simulated time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Simulated seconds per frame.</summary>
        public static float frameStep = 1f / 30f;
        /// <summary>The game's assembly: the loader takes the subclasses for base-type arrays from it.</summary>
        public static Assembly gameAssembly;
        /// <summary>Every UnityEngine.Debug log.</summary>
        public static event Action<LogType, string> Logged;
        /// <summary>Whether Debug logs are printed (logs to stdout, warnings and errors to stderr).</summary>
        public static bool printLogs = true;
        /// <summary>Not needed: everything runs on the one thread that calls Frame.</summary>
        public static Action<Action> mainThread = a => a();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<GameObject> pendingActivation = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static int suspended;

        internal static void Log(LogType type, string message)
        {
            if (printLogs) (type == LogType.Log ? Console.Out : Console.Error).WriteLine(message);
            Logged?.Invoke(type, message);
        }

        internal sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
        }

        /// <summary>Root objects of the running scene (prefabs left out).</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null && !g.asset).ToArray();

        private static DateTime startedUtc = DateTime.UtcNow;

        /// <summary>The simulated clock as a date: the real time at Reset, run on by game time.</summary>
        public static DateTime utcNow => startedUtc.AddSeconds(Time.realtimeSinceStartup);

        /// <summary>Destroys every object, sets time to 0 and clears what is pending; data goes to dataPath.</summary>
        public static void Reset(string dataPath)
        {
            suspended = 0;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Lifecycle.DestroyNow(go);
            objects.Clear();
            pendingStart.Clear();
            pendingActivation.Clear();
            pendingDestroy.Clear();
            timers.Clear();
            Scheduler.running.Clear();
            Time.Reset();
            startedUtc = DateTime.UtcNow;
            Input.Reset();
            AudioListener.pause = false;
            Application.openedUrls.Clear();
            Application.quitRequested = false;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load(Path.Combine(dataPath, "playerprefs.json"));
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>The next frame (and the one after) reports a touch and a click, and Physics.Raycast
        /// hits this object (its collider, if it has one), so the game's own touch code handles it.</summary>
        public static void TapWorld(GameObject target) => Input.Tap(target);
        /// <summary>Input.GetKeyDown(key) is true in the next frame (Escape stands for the back button).</summary>
        public static void PressKey(KeyCode key) => Input.Key(key);
        /// <summary>Input.inputString holds the text in the next frame.</summary>
        public static void TypeText(string text) => Input.Type(text);

        /// <summary>Runs frames until that much time has passed (unscaled, so a paused game can't hang it).</summary>
        public static void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f) Frame();
        }

        /// <summary>One frame: time, Start, Update, coroutines and Invoke, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame()
        {
            Time.Advance(frameStep);
            Input.NextFrame();
            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (!mb.isActiveAndEnabled || mb.started) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                Messages.Send(mb, "Start");
            }
            SendToAll("Update");
            Scheduler.Run(false);
            RunTimers();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) c.Tick();
            SendToAll("LateUpdate");
            Scheduler.Run(true);
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToArray())
            {
                pendingDestroy.Remove(d);
                if (d.obj != null) Lifecycle.DestroyNow(d.obj);
            }
        }

        /// <summary>Sends a message to every started, active and enabled script, in creation order.</summary>
        static void SendToAll(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && Messages.Find(mb.GetType(), message) != null)
                        Messages.Send(mb, message);
        }

        /// <summary>Sends a message with arguments (e.g. OnApplicationPause(true)) to every active script.</summary>
        public static void SendMessageToAll(string message, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Messages.Send(mb, message, args);
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.at > Time.time || !timers.Contains(t)) continue;
                if (t.rate < 0) timers.Remove(t); else t.at += Math.Max(t.rate, frameStep);
                if (t.owner.destroyed) continue;
                MethodInfo m = Messages.Find(t.owner.GetType(), t.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Messages.Send(t.owner, t.method);
            }
        }
    }
}
