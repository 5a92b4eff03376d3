/*
 * Swaps the views right away and returns the pan promise. Nothing fades, so the switch is visible
 * while the camera moves.
 */
using RSG;

namespace scene.transitions
{
    public sealed class PanTransition : ATransition
    {
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            origin.OnLeave(target);
            target.OnEnter(origin);
            return target.GetViewCamera().PanTo(target.GetCameraState());
        }
    }
}
