using drataVio.animations;

namespace battle.visualization
{
	/// <summary>
	/// Also gets animator exit and per-frame update callbacks through the inherited listeners.
	/// </summary>
	public interface IAnimatedUnit : IAnimationExitListener, IAnimationUpdateListener {

		// Actions executed on certain points in animations

		void HitTarget();
		void HitTargetWithDamage();
		void EndShootAnimation();
	}
}
