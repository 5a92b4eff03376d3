using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core.serverEvent;
using drataVio.tutorial;
using prefabs;
using prefabs.dailyReward;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio
{
	/// <summary>
	/// The queue of popups (server events, messages, tutorial steps): one shows at a time, in the
	/// order they were added, and closing it shows the next. Nothing shows while the queue is empty.
	/// </summary>
	public class FeedbackController : MonoBehaviour
	{
		/// <summary>
		/// One prefab per kind of popup; each is copied under this object the first time it shows.
		/// </summary>
		public AbstractFeedback[] popups;

		/// <summary>
		/// The frame's OK button, under every popup.
		/// </summary>
		public Button closeButton;

		/// <summary>
		/// A queued popup or window; show returns whether it showed.
		/// </summary>
		private sealed class Entry
		{
			public Func<bool> show;
			public int battleID;
		}

		private readonly List<Entry> _queue = new List<Entry>();
		private readonly Dictionary<Type, AbstractFeedback> _instances = new Dictionary<Type, AbstractFeedback>();
		private readonly HashSet<int> _discardedBattles = new HashSet<int>();
		private AbstractFeedback _current;
		private Entry _shown;
		private FullscreenWindow _window;
		private bool _heldByBattle;

		private void Awake()
		{
			closeButton.onClick.AddListener(() =>
			{
				Sound.BUTTON.Play();
				Next();
			});
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the first queued entry, unless a popup or a queued window is showing already or the
		/// window on screen is tagged "noFeedback". A queued window shows through Fullscreen, which
		/// calls Next or Show again when it closes. While a battle is on screen the queue holds; it
		/// goes on once the player has left the battle, or, where a window (the battle's report)
		/// came with leaving, when that window closes.
		/// </summary>
		public void Show()
		{
			if (_current != null || (_window != null && _window.gameObject.activeInHierarchy) || Fullscreen.IsNoFeedback())
			{
				return;
			}
			if (Controllers.battle.IsActive())
			{
				if (!_heldByBattle)
				{
					_heldByBattle = true;
					App.promiseTimer.WaitUntil(_ => !Controllers.battle.IsActive()).Then(() =>
					{
						_heldByBattle = false;
						if (!Fullscreen.IsVisible())
						{
							Show();
						}
					});
				}
				return;
			}

			// An entry may decline to show (a discarded report, a hint not due), so the next one is
			// tried.
			var shown = false;
			while (!shown && _queue.Count > 0)
			{
				var entry = _queue[0];
				_queue.RemoveAt(0);
				shown = (entry.battleID == 0 || !_discardedBattles.Contains(entry.battleID)) && entry.show();
				_shown = entry;
			}

			gameObject.SetActive(_current != null);
			if (_current != null)
			{
				_current.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// A popup on screen when a battle view opens (a popup's button may open one and go on with
		/// the queue) goes back to the front of the queue, to show once the battle is left.
		/// </summary>
		private void Update()
		{
			if (_current == null || !Controllers.battle.IsActive())
			{
				return;
			}
			_current.gameObject.SetActive(false);
			_current = null;
			_queue.Insert(0, _shown);
			gameObject.SetActive(false);
			Show();
		}

		/// <summary>
		/// Closes the popup on screen and shows the next one.
		/// </summary>
		public void Next()
		{
			if (_current != null)
			{
				_current.gameObject.SetActive(false);
				_current = null;
			}
			Show();
		}

		public FeedbackController AddFeedbackMessage(string message, Sound sound)
		{
			return Add(() => Open(Popup<MessageFeedback>().SetData(message, sound)));
		}

		/// <summary>
		/// Queues a server event's popup, the prefab made for that event type. A battle report
		/// names its battle, so that DiscardBattleReport can drop it.
		/// </summary>
		public FeedbackController AddEvent<TEvent>(TEvent e, int battleID = 0) where TEvent : IServerEvent
		{
			return Add(() => Open(Popup<AbstractFeedback<TEvent>>().InitFromEvent(e)), battleID);
		}

		/// <summary>
		/// Queues a full-screen window that counts as feedback (IsFeedback), e.g. a server event's.
		/// </summary>
		public FeedbackController AddWindow<T>(Action<T> init) where T : FullscreenWindow
		{
			return Add(() => Open(init));
		}

		/// <summary>
		/// Queues a hint unless it is done; whether it shows is asked again when its turn comes.
		/// </summary>
		public FeedbackController AddTutorialStep(ATutorialStep step)
		{
			if (step.IsCompleted())
			{
				return this;
			}
			return Add(() => step.Init() && Open(Popup<TutorialFeedback>().SetData(step)));
		}

		/// <summary>
		/// Shows the queued hints now, if no popup is in the way.
		/// </summary>
		public void MaybeShowTutorial()
		{
			Show();
		}

		/// <summary>
		/// Queues the coin shop, where the offer is, as feedback, and shows the queue.
		/// </summary>
		public void AddPaymentOffer()
		{
			Add(() => Open<prefabs.shop.Shop>(p => p.ShowPage("coins")));
			Show();
		}

		public void AddDailyReward()
		{
			Add(() => Open<DailyRewardPage>(null));
		}

		/// <summary>
		/// Queues the news page as feedback: closing it goes on with the queue.
		/// </summary>
		public void AddNewsFlash()
		{
			Add(() => Open<NewsPageController>(p => p.ShowAsFeedback()));
		}

		/// <summary>
		/// The player watches this battle, so its report, queued or still to come, is not shown.
		/// </summary>
		public void DiscardBattleReport(int battleID)
		{
			_discardedBattles.Add(battleID);
		}

		private FeedbackController Add(Func<bool> show, int battleID = 0)
		{
			_queue.Add(new Entry { show = show, battleID = battleID });
			return this;
		}

		private bool Open(AbstractFeedback popup)
		{
			_current = popup;
			return popup != null;
		}

		private bool Open<T>(Action<T> init) where T : FullscreenWindow
		{
			Fullscreen.Show<T>(w =>
			{
				_window = w;
				init?.Invoke(w);
			});
			return true;
		}

		/// <summary>
		/// The live copy of the popup prefab of that type, made under this object on first use;
		/// it stays inactive until shown.
		/// </summary>
		private T Popup<T>() where T : AbstractFeedback
		{
			AbstractFeedback popup;
			if (!_instances.TryGetValue(typeof(T), out popup))
			{
				var prefab = popups.OfType<T>().FirstOrDefault();
				if (prefab == null)
				{
					throw new InvalidOperationException("no feedback popup for " + typeof(T).Name);
				}
				popup = Instantiate(prefab, transform, false);
				popup.gameObject.SetActive(false);
				_instances[typeof(T)] = popup;
			}
			return (T)popup;
		}
	}
}
