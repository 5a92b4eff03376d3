/*
 * Carries the previous and the requested NavItem to a listener, which can call Cancel to stop the
 * switch.
 */
namespace prefabs
{
	public sealed class NavigationEvent
	{
		public readonly NavItem previousItem;
		public readonly NavItem currentItem;

		public bool wasCancelled { get; private set; }

		public NavigationEvent(NavItem previousItem, NavItem currentItem)
		{
			this.previousItem = previousItem;
			this.currentItem = currentItem;
		}

		public void Cancel()
		{
			wasCancelled = true;
		}
	}
}
