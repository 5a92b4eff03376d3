/*
 * Contract for starting and stopping effects that are addressed by a string name.
 */
namespace animationExtensions
{
	public interface IAnimationEffectsPlayer
	{
		void PlayEffect(string name);

		void StopEffect(string name);
	}
}
