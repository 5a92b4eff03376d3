/*
 * Listener that receives navigation changes as NavigationEvent values.
 */
namespace prefabs
{
	public interface INavigationChangeListener
	{
		void OnNavigationChange(NavigationEvent evt);
	}
}
