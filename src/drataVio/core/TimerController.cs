using System;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// Countdowns to and counts up from server times, ticked every frame by one object that it
	/// makes on first use; callbacks get the seconds left (or gone by) on the server's clock.
	/// </summary>
	public sealed class TimerController : MonoBehaviour
	{
		/// <summary>
		/// A registered timer; its callback runs every tickRate seconds of game time.
		/// </summary>
		public abstract class ATimer
		{
			internal Action<double> tick;
			internal float tickRate;
			internal float nextTick;

			/// <summary>
			/// Ticks once and says whether the timer has ended.
			/// </summary>
			internal abstract bool Tick();
		}

		/// <summary>
		/// Counts down to an end time: ticks with the seconds left, and at the end ticks 0 and then
		/// calls done.
		/// </summary>
		public sealed class Timer : ATimer
		{
			internal DateTime end;
			internal Action done;

			internal override bool Tick()
			{
				var remaining = (end - App.ServerNow).TotalSeconds;
				if (remaining > 0)
				{
					tick(remaining);
					return false;
				}
				tick(0);
				done?.Invoke();
				return true;
			}
		}

		/// <summary>
		/// Counts up from a start time, each second, until deregistered.
		/// </summary>
		public sealed class UpTimer : ATimer
		{
			internal DateTime start;

			internal override bool Tick()
			{
				tick((App.ServerNow - start).TotalSeconds);
				return false;
			}
		}

		private static TimerController _instance;

		private readonly List<ATimer> _timers = new List<ATimer>();

		private static TimerController Instance()
		{
			if (_instance == null)
			{
				_instance = new GameObject("TimerController").AddComponent<TimerController>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}

		public static Timer RegisterTimer(DateTime end, Action<double> tick, int tickRate = 1, Action done = null)
		{
			return Register(new Timer { end = end, tick = tick, tickRate = tickRate, done = done });
		}

		public static UpTimer RegisterUpTimer(DateTime start, Action<double> tick)
		{
			return Register(new UpTimer { start = start, tick = tick, tickRate = 1 });
		}

		/// <summary>
		/// The first tick comes tickRate seconds after registering; callers fill in the first value
		/// themselves.
		/// </summary>
		private static T Register<T>(T timer) where T : ATimer
		{
			timer.nextTick = Time.time + timer.tickRate;
			Instance()._timers.Add(timer);
			return timer;
		}

		/// <summary>
		/// Stops the timer; a timer that has ended or was never registered is ignored.
		/// </summary>
		public static void DeregisterTimer(ATimer timer)
		{
			if (_instance != null)
			{
				_instance._timers.Remove(timer);
			}
		}

		private void Update()
		{
			// A copy, since callbacks may register or deregister timers.
			foreach (var timer in _timers.ToArray())
			{
				if (Time.time < timer.nextTick || !_timers.Contains(timer))
				{
					continue;
				}
				timer.nextTick += timer.tickRate;
				if (timer.Tick())
				{
					_timers.Remove(timer);
				}
			}
		}
	}
}
