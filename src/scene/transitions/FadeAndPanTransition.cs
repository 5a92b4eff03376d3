/*
 * Moves between views with a fade and a camera pan, and runs the steps in one of two orders.
 * OnLeave on the origin always runs before OnEnter on the target. The returned promise resolves
 * when both the fade and the pan have finished.
 */
using RSG;

namespace scene.transitions
{
    public sealed class FadeAndPanTransition : ATransition
    {
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            var originCamera = origin.GetViewCamera();
            var targetCamera = target.GetViewCamera();

            // If the target view is already active, the pan starts at once alongside the fade out.
            // After the swap, SetState snaps the camera to the final state before fading in.
            if (target.GetView().IsActive())
            {
                return Promise.All(
                    targetCamera.PanTo(target.GetCameraState()),
                    originCamera
                        .FadeOut()
                        .Then(() =>
                        {
                            origin.OnLeave(target);
                            target.OnEnter(origin);
                            targetCamera.SetState(target.GetCameraState());
                            return targetCamera.FadeIn();
                        }));
            }

            // Otherwise the screen fades out first, the views swap, and then the fade in and the
            // pan run together.
            return originCamera
                .FadeOut()
                .Then(() =>
                {
                    origin.OnLeave(target);
                    target.OnEnter(origin);
                    return Promise.All(
                        targetCamera.FadeIn(),
                        targetCamera.PanTo(target.GetCameraState()));
                });
        }
    }
}
