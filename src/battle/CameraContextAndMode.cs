/*
 * Camera contexts and modes; in CameraMode, Idle and PlayShoulder both equal 0, so the two compare
 * equal.
 */
using battle;

namespace battle
{
	public enum CameraContext
	{
		Town,
		Map,
		Battle,
	}

	public enum CameraMode
	{
		Idle = 0,
		Defense = -2,
		Start = -3,
		PlayShoulder = 0,
		PlayCloseup = 1,
		PlayWide = 2,
		PlayCheer = 3,
	}
}
