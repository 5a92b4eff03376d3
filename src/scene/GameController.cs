using System;
using System.Collections.Generic;
using prefabs;
using RSG;
using scene.transitions;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Runs the game's view stack: NextView keeps the current state in the history, ReplaceView
	/// drops it, and the back calls return to the last kept state. startPromise resolves once the
	/// game has started.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public static GameController instance { get; private set; }

		private static Promise _startPromise = new Promise();
		private static bool _started;
		public static IPromise startPromise { get { return _startPromise; } }

		public prefabs.ui.Switcher switcher;
		public prefabs.ui.overlay.animated.AnimatedOverlayController animatedOverlay;

		private IViewState _current;
		private readonly Stack<IViewState> _history = new Stack<IViewState>();

		void Awake()
		{
			instance = this;
			if (_started)
				_startPromise = new Promise();
			_started = false;
		}

		/// <summary>
		/// The escape key (a device's back button) closes the open window, else goes back in the
		/// full-screen history where the page allows it.
		/// </summary>
		void Update()
		{
			if (!Input.GetKeyDown(KeyCode.Escape))
				return;

			// A dialog is answered by its buttons; a full-screen page over a window goes back first.
			if (Dialog.IsVisible())
				return;
			if (Fullscreen.IsVisible())
			{
				if (Fullscreen.IsEscapable())
					Fullscreen.Back();
			}
			else if (Window.IsVisible())
				Window.Hide();
		}

		/// <summary>
		/// Shows the first view, if any, without a transition and resolves startPromise once.
		/// </summary>
		public void StartWith(IViewState first)
		{
			_current = first;
			if (first != null)
			{
				first.OnEnter(null);
				first.GetViewCamera().SetState(first.GetCameraState());
			}
			if (_started)
				return;
			_started = true;
			_startPromise.Resolve();
		}

		public IViewState current { get { return _current; } }

		/// <summary>
		/// The restore action runs when the view stack comes back to the state left here.
		/// </summary>
		public void NextView(ITransition transition, IViewState target, Action customRestoreAction = null)
		{
			var snapshot = _current.MakeSnapshot();
			snapshot.SetEnterAction(customRestoreAction);
			_history.Push(snapshot);
			Run(transition, target);
		}

		public void ReplaceView(ITransition transition, IViewState target, Action customRestoreAction = null)
		{
			if (customRestoreAction != null && _history.Count > 0)
				_history.Peek().SetEnterAction(customRestoreAction);
			Run(transition, target);
		}

		/// <summary>
		/// States of the given types, current or kept, give way to the new state: the current one
		/// pans to it, kept ones are returned to as it.
		/// </summary>
		public void UpdateView(IViewState state, params Type[] types)
		{
			foreach (var kept in _history)
			{
				if (Array.IndexOf(types, kept.GetType()) >= 0)
					kept.Updated = state;
			}

			if (_current != null && Array.IndexOf(types, _current.GetType()) >= 0)
				ReplaceView(Transitions.PAN, state);
		}

		/// <summary>
		/// Fades from the town to the map's default state, or from any map state back to the town.
		/// </summary>
		public void ToggleMap()
		{
			if (Controllers.map.IsActive())
				Transitions.FadeReplace(new drataVio.town.TownController.DefaultState());
			else
			{
				// The map is enabled at once, so its regions follow the user before any state is built on them.
				Controllers.map.SetActive(true);
				Transitions.FadeReplace(new drataVio.map.MapState.Default());
			}
		}

		public void ViewBack(ITransition transition)
		{
			if (_history.Count == 0)
				return;

			// The kept view is enabled first, so its models catch up (a map follows the user) and may
			// update the kept state before it is returned to.
			var view = _history.Peek().GetView();
			if (!view.IsActive())
				view.SetActive(true);
			var target = _history.Pop();
			while (target.Updated != null)
				target = target.Updated;
			Run(transition, target);
		}

		public void ViewBackInstant()
		{
			ViewBack(Transitions.INSTANT);
		}

		public void OnLastViewInstantClick()
		{
			ViewBackInstant();
		}

		private IPromise Run(ITransition transition, IViewState target)
		{
			var origin = _current;
			_current = target;
			return transition.Run(origin, target);
		}
	}
}
