/*
 * Keeps at most one NavItem of navItems pressed through this group. Awake registers the group with
 * each item, and item clicks come back to OnNavItemClick. That method plays a sound and hands a
 * NavigationEvent to the registered listener, which may cancel the switch. SetCurrent switches
 * from code without a sound or the listener.
 */
using System;
using scene.audio;
using UnityEngine;

namespace prefabs
{
	public class NavItemGroup : MonoBehaviour
	{
		public NavItem[] navItems;

		private INavigationChangeListener _listener;

		public NavItem current { get; private set; }

		private void Awake()
		{
			foreach (var navItem in navItems)
			{
				navItem.Register(this);
			}
		}

		public void SetCurrent(NavItem navItem)
		{
			SwitchToCurrent(navItem);
		}

		/// <summary>
		/// Switches to the first item the predicate accepts; if none matches, nothing changes.
		/// </summary>
		public void SetCurrent(Func<NavItem, bool> navItemSelector)
		{
			foreach (var navItem in navItems)
			{
				if (navItemSelector(navItem))
				{
					SwitchToCurrent(navItem);
					break;
				}
			}
		}

		public void OnNavItemClick(NavItem navItem)
		{
			if (navItem == current)
			{
				return;
			}
			Sound.BUTTON.Play();

			// A listener has to be registered before the first click; it receives the previous and
			// the new item and may call Cancel.
			var e = new NavigationEvent(current, navItem);
			_listener.OnNavigationChange(e);
			if (e.wasCancelled)
			{
				return;
			}

			SwitchToCurrent(navItem);
		}

		private void SwitchToCurrent(NavItem navItem)
		{
			// Choosing the current item again does nothing, so it is not unpressed and pressed
			// again.
			if (navItem == current)
			{
				return;
			}

			// Unity's bool conversion of current is false before the first switch or after the
			// item was destroyed.
			if (current)
			{
				current.SetPressed(false);
			}
			current = navItem;
			current.SetPressed(true);
		}

		public void Register(INavigationChangeListener listener)
		{
			_listener = listener;
		}

		// ReSharper disable once UnusedMember.Local
		[System.Diagnostics.Conditional("DEBUG")]
		private void AwakeDebug()
		{
			var numNonCurrentPressed = 0;
			foreach (var navItem in navItems)
			{
				if (navItem.IsPressed() && navItem != current)
				{
					numNonCurrentPressed++;
				}
			}
			if (numNonCurrentPressed > 0)
			{
				throw new InvalidOperationException("numNonCurrentPressed = " + numNonCurrentPressed);
			}
		}

		// ReSharper disable once UnusedMember.Local
		[System.Diagnostics.Conditional("DEBUG")]
		private void SetCurrentDebug(Func<NavItem, bool> navItemSelector)
		{
			var numMatching = 0;
			foreach (var navItem in navItems)
			{
				if (navItemSelector(navItem))
				{
					numMatching++;
				}
			}
			if (numMatching != 1)
			{
				throw new InvalidOperationException("numMatching = " + numMatching);
			}
		}
	}
}
