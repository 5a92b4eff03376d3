/*
 * Audio that is started with a single parameterless Play call.
 */
namespace scene.audio
{
	public interface IPlayableAudio
	{
		void Play();
	}
}
