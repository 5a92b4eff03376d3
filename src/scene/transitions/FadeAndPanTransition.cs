using RSG;

namespace scene.transitions
{
    public sealed class FadeAndPanTransition : ATransition
    {
        /// <summary>
        /// Origin always leaves before target enters, whichever branch runs.
        /// </summary>
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            var og = origin.GetViewCamera();
            var tg = target.GetViewCamera();

            // An active target view pans while the origin fades out, then its camera snaps to the
            // final state and fades in.
            if (target.GetView().IsActive())
            {
                return Promise.All(
                    tg.PanTo(target.GetCameraState()),
                    og
                        .FadeOut()
                        .Then(() =>
                        {
                            origin.OnLeave(target);
                            target.OnEnter(origin);
                            tg.SetState(target.GetCameraState());
                            return tg.FadeIn();
                        }));
            }

            // An inactive target is entered behind the fade-out, then fades in and pans at the
            // same time.
            return og
                .FadeOut()
                .Then(() =>
                {
                    origin.OnLeave(target);
                    target.OnEnter(origin);
                    return Promise.All(
                        tg.FadeIn(),
                        tg.PanTo(target.GetCameraState()));
                });
        }
    }
}
