/*
 * Scene view contract: initialization, camera controller access, and getting and setting the
 * active state.
 */
namespace scene
{
	public interface IView
	{
		void Init();

		ACameraController GetCamera();

		bool IsActive();

		void SetActive(bool active);
	}
}
