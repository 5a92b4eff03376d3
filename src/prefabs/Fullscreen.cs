/*
 * Runs a single full-screen container that shows one FullscreenWindow at a time and keeps a stack
 * of how each window was shown, so Back can restore the previous one. Awake stores the instance
 * and indexes the window prefabs by concrete type. Show creates a prefab's instance on first use,
 * pushes a history entry, closes the current window, runs the caller's init and activates the new
 * window. Back pops the top entry and replays the entry beneath it. Hide closes the current
 * window, clears or keeps the stack, and then calls Feedback and ui.Switcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using drataVio.core;
using prefabs.dailyReward;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace prefabs
{
    public class Fullscreen : MonoBehaviour
    {
        /// <summary>
        /// Window prefabs assigned in the inspector; Awake keys each one by its concrete runtime
        /// type, so two entries of the same type make Dictionary.Add throw.
        /// </summary>
        public FullscreenWindow[] pages;

        /// <summary>
        /// Holds a prefab for each window type until the window is first shown; GetFullscreen then
        /// replaces that entry with the instance it created.
        /// </summary>
        private Dictionary<Type, FullscreenWindow> _pages;
        /// <summary>
        /// The top entry is the window currently shown through history, and the entries beneath it
        /// are what Back can restore.
        /// </summary>
        private readonly Stack<HistoryEntry> _history = new Stack<HistoryEntry>();
        private FullscreenWindow _current;

        /// <summary>
        /// Set in Awake and read by every static method, so none of them may be called before this
        /// component has awoken.
        /// </summary>
        private static Fullscreen _instance;

        public static bool IsBackAllowed()
        {
            // Two entries are needed because the top one is the current window; for example, after
            // Show<A> and then Show<B> the stack holds B over A, and Back can return to A.
            return GetInstance()._history.Count >= 2;
        }

        public static bool IsHistoryEmpty()
        {
            return GetInstance()._history.Count == 0;
        }

        public static bool IsNoFeedback()
        {
            var instance = GetInstance();
            return instance._current != null && instance._current.CompareTag("noFeedback");
        }

        public static bool IsEscapable()
        {
            var instance = GetInstance();
            // Returns false for these four window types and true for any other window, including
            // when no window is shown.
            return !(instance._current is NameOrLogin ||
                instance._current is AccountDeleted ||
                    instance._current is LoginOrRegister ||
                    instance._current is DailyRewardPage);
        }

        private static Fullscreen GetInstance()
        {
            return _instance;
        }

        public static void Hide()
        {
            Hide(false);
        }

        public static void HideKeepingHistory()
        {
            Hide(true);
        }

        private static void Hide(bool keepHistory)
        {
            GetInstance().HideFullscreen(keepHistory);
        }

        public static void Hide(FullscreenWindow fw)
        {
            GetInstance().HideSpecificFullscreen(fw);
        }

        public static void Back()
        {
            var fullscreen = GetInstance();

            // With nothing to pop, it falls back to a full hide, which clears the stack and does
            // nothing when no window is current.
            if (fullscreen._history.Count == 0)
            {
                UnityEngine.Debug.LogWarning("back() used on empty history, current = " + (fullscreen._current ? fullscreen._current.GetType().Name : "null"));
                fullscreen.HideFullscreen(false);
                return;
            }

            // Discards the current window's entry, so the entry beneath it, if there is one,
            // becomes the target.
            fullscreen._history.Pop();

            if (fullscreen._history.Count == 0)
            {
                UnityEngine.Debug.Log("back() used to hide");
                fullscreen.HideFullscreen(false);
            }
            else
            {
                try
                {
                    // Restore re-enters ShowFullscreen with ignoreHistory true, so the restored
                    // window is not pushed a second time and its init callback runs again.
                    fullscreen._history.Peek().Restore();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    // A failed restore recurses: that call pops the failing entry and tries the
                    // next one down, until one succeeds or the stack empties and the screen hides.
                    Back();
                }
            }
        }

        [Conditional("DEBUG")]
        public static void DumpHistory()
        {
            // Stack.ToArray lists the top entry first, so entry 0 is the current window.
            var entries = GetInstance()._history.ToArray();

            for (var i = 0; i < entries.Length; i++)
            {
                UnityEngine.Debug.Log(i + ") " + entries[i]);
            }
        }

        public static void Show<T>() where T : FullscreenWindow
        {
            // Shows the window with no init callback; like Show<T>(init), it records the window in
            // history.
            Show<T>(null, false);
        }

        public static void Show<T>(Action<T> init = null) where T : FullscreenWindow
        {
            Show(init, false);
        }

        public static void ShowIgnoringHistory<T>(Action<T> init = null) where T : FullscreenWindow
        {
            // Leaves the stack untouched, so a later Back pops the entry of the window shown
            // before this one and restores the entry beneath it.
            Show(init, true);
        }

        private static void Show<T>(Action<T> init, bool ignoreHistory) where T : FullscreenWindow
        {
            var fullscreen = GetInstance();

            fullscreen.ShowFullscreen(fullscreen.GetFullscreen<T>(), init, ignoreHistory);
        }

        public static bool IsVisible()
        {
            // Visible means this component's own GameObject is active, which ShowFullscreen sets
            // and CloseCurrent clears.
            return GetInstance().gameObject.activeSelf;
        }

        public static bool IsShowing<T>()
        {
            var current = GetInstance()._current;
            // Unity's bool conversion also treats a destroyed window as absent.
            return current && current is T;
        }

        // Use this for initialization
        void Awake()
        {
            _instance = this;

            _pages = new Dictionary<Type, FullscreenWindow>(pages.Length);
            foreach (var prefab in pages)
            {
                _pages.Add(prefab.GetType(), prefab);
            }

            // Starts inactive, so nothing is visible until the first Show call.
            gameObject.SetActive(false);
        }

        [Conditional("DEBUG")]
        private void Validate()
        {
            // Checks the invariant the show and close paths keep: with a current window, the
            // container and that window are active; with none, the container and every page are
            // inactive.
            if (_current)
            {
                if (!gameObject.activeSelf) throw new InvalidOperationException("current = " + _current.GetType().Name + ", but fullscreen not active");
                if (!_current.gameObject.activeSelf) throw new InvalidOperationException("current = " + _current.GetType().Name + ", but fullscreenWindow not active");
            }
            else
            {
                if (gameObject.activeSelf) throw new InvalidOperationException("no current, but fullscreen active");
                var activePages = pages.Where(p => p.gameObject.activeSelf).Select(p => p.GetType().Name).ToArray();
                if (activePages.Length > 0) throw new InvalidOperationException("no current, but fullscreenWindow(s) " + string.Join(", ", activePages) + " active");
            }
        }

        private void HideSpecificFullscreen(FullscreenWindow fw)
        {
            // Ignores requests from a window that is not current, so a stale window cannot close
            // another one.
            if (_current != fw) return;

            HideFullscreen(false);
        }

        private void HideFullscreen(bool keepHistory)
        {
            if (!_current) return;
            // Read before CloseCurrent clears _current; when it is true, the close calls
            // Feedback.Next instead of Feedback.Show.
            var skipFeedback = _current.IsFeedback();

            CloseCurrent();
            // HideKeepingHistory leaves the stack intact, so a later Show pushes on top of the old
            // entries and Back can still reach them.
            if (!keepHistory) _history.Clear();

            if (skipFeedback)
            {
                Feedback.Next();
            }
            else
            {
                Feedback.Show();
            }

            ui.Switcher.MaybeToggle();
        }

        private void CloseCurrent()
        {
            if (!_current) return;

            gameObject.SetActive(false);
            _current.SetActive(false);
            _current = null;
        }

        private void ShowFullscreen<T>(T t, Action<T> init, bool ignoreHistory) where T : FullscreenWindow
        {
            if (!ignoreHistory)
            {
                // The entry stores a closure that re-enters this method with ignoreHistory true,
                // so restoring it reuses the same instance and init without growing the stack.
                _history.Push(new HistoryEntry(t, init != null, () => ShowFullscreen(t, init, true)));
            }

            // The previous window is closed only after the new entry has been pushed, and its own
            // entry stays beneath, so it remains restorable.
            CloseCurrent();

            gameObject.SetActive(true);
            _current = t;

            // init runs on the window before t.SetActive(true), so the window's data is set before
            // it becomes active.
            if (init != null) init(t);

            t.SetActive(true);
            ui.Switcher.MaybeToggle();
        }

        private T GetFullscreen<T>() where T : FullscreenWindow
        {
            FullscreenWindow page;
            // The lookup uses the exact type, so asking for a base class of a registered window
            // throws.
            if (!_pages.TryGetValue(typeof(T), out page)) throw new InvalidOperationException("fullscreen not found (type = " + typeof(T) + ")");

            // A prefab not yet placed in a scene is instantiated under this object; storing that
            // instance makes later calls reuse it instead of creating another.
            if (!page.IsInstantiated())
            {
                page = gameObject.AddInstance(page);
                _pages[typeof(T)] = page;
            }

            return page as T;
        }

        #region nested type: HistoryEntry

        /// <summary>
        /// One Back target: the window, whether it had an init callback (used only by ToString for
        /// DumpHistory), and the action that shows it again.
        /// </summary>
        private sealed class HistoryEntry
        {
            private readonly FullscreenWindow fw;
            private readonly bool hasInit;
            private readonly Action action;

            public HistoryEntry(FullscreenWindow fw, bool hasInit, Action action)
            {
                this.fw = fw;
                this.hasInit = hasInit;
                this.action = action;
            }

            public override string ToString()
            {
                return fw.GetType().Name + ", " + (hasInit ? "init" : "no init");
            }

            public void Restore()
            {
                action();
            }
        }

        #endregion
    }
}
