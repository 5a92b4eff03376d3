/*
 * Fades the origin camera out, swaps the views with OnLeave before OnEnter, snaps the target
 * camera to its state and fades in. The promise resolves when the fade in ends.
 */
using RSG;

namespace scene.transitions
{
    public sealed class FadeTransition : ATransition
    {
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            var originCamera = origin.GetViewCamera();
            var targetCamera = target.GetViewCamera();

            return originCamera
                .FadeOut()
                .Then(() =>
                {
                    origin.OnLeave(target);
                    target.OnEnter(origin);
                    targetCamera.SetState(target.GetCameraState());
                    return targetCamera.FadeIn();
                });
        }
    }
}
