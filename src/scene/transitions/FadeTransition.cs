using RSG;

namespace scene.transitions
{
    public sealed class FadeTransition : ATransition
    {
        protected override IPromise DoRun(IViewState origin, IViewState target)
        {
            var og = origin.GetViewCamera();
            var tg = target.GetViewCamera();

            return og
                .FadeOut()
                .Then(() =>
                {
                    origin.OnLeave(target);
                    target.OnEnter(origin);
                    // The camera snaps to its end state while hidden, so no pan is seen.
                    tg.SetState(target.GetCameraState());
                    return tg.FadeIn();
                });
        }
    }
}
