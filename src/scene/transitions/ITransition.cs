/*
 * Transition from an origin view state to a target view state, returning an RSG promise.
 */
using RSG;

namespace scene.transitions
{
	public interface ITransition
	{
		IPromise Run(IViewState origin, IViewState target);
	}
}
