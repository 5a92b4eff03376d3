/*
 * Base for view transitions. Run calls the subclass's DoRun and attaches a Catch that sends any
 * rejection to Debug.LogError.
 */
using RSG;
using UnityEngine;

namespace scene.transitions
{
    public abstract class ATransition: ITransition
    {
        protected abstract IPromise DoRun(IViewState origin, IViewState target);

        public IPromise Run(IViewState origin, IViewState target)
        {
            return DoRun(origin, target).Catch(Debug.LogError);
        }
    }
}
