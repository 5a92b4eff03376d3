/*
 * Swaps the views and snaps the target camera to its state at once, then returns a promise that is
 * already resolved.
 */
using RSG;

namespace scene.transitions
{
    public sealed class InstantTransition : ATransition
    {
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            origin.OnLeave(target);
            target.OnEnter(origin);
            target.GetViewCamera().SetState(target.GetCameraState());
            return Promise.Resolved();
        }
    }
}
