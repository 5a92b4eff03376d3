/*
 * Contract for triggering a camera shake that is identified by a string name.
 */
namespace animationExtensions
{
	public interface IAnimationCameraShaker
	{
		void ShakeCam(string name);
	}
}
