/*
 * Keeps one current snapshot per model type T, static per closed generic type, and tells
 * subscribers when it changes. Incoming data goes through MaybeUpdate, which keeps or drops it by
 * version and marks it updated. A later FireIfUpdated raises Changed once for that update, while
 * MaybeFire raises it regardless. Version -1 means not loaded, so each query and fire method
 * returns Models.Types.none until a loaded snapshot is installed.
 */
using System;
using System.Diagnostics;

namespace drataVio.models {
	public class ChangedArgs<T> : EventArgs where T : ChangeEventSource<T> {
		private T _old, _now;

		public ChangedArgs(T old, T now) {
			_old = old;
			_now = now;
		}

		public T Old { get { return _old; } }
		public T Now { get { return _now; } }
	}

	public abstract class ChangeEventSource<T> where T : ChangeEventSource<T> {
		public delegate void ChangeHandlerSimple();

        public static T instance { get; protected set; }
        public abstract Models.Types type { get; }

        public int version = -1;

        private bool updated = false;

        private static event ChangeHandlerSimple _changed;
        public static event ChangeHandlerSimple Changed {
            // A handler added after data is loaded runs at once, so it does not have to wait for
            // the next change.
            add {
                _changed += value;
                if(instance != null && instance.version != -1) value();// user data already loaded
            }
            remove { _changed -= value; }
        }

        public static Models.Types CanFire() {
            if (instance == null || instance.version == -1) {
                return Models.Types.none;
            }

            return instance.type;
        }

        public static void MaybeUpdate(T now) {
            if (now == null || now.version == -1) {
                return;
            }

            Debug.Assert(!now.updated);
            if (instance == null) {
                instance = now;
                instance.updated = true;
                return;
            }

            // Older versions are dropped, except version 0, which always replaces; equal versions
            // also replace. Example: with 5 held, an incoming 4 is ignored, while an incoming 0 or
            // 5 is installed.
            if (now.version < instance.version && now.version != 0) {
                return;
            }

            instance = now;
            instance.updated = true;
        }

        public static Models.Types FireIfUpdated() {
            if (instance == null || instance.version == -1) {
                return Models.Types.none;
            }

            if (!instance.updated) {
                return Models.Types.none;
            }

            instance.updated = false;
            _changed?.Invoke();

            return instance.type;
        }

        public static Models.Types MaybeFire() {
            if (instance == null || instance.version == -1) {
                return Models.Types.none;
            }

            _changed?.Invoke();
            return instance.type;
        }
    }
}
