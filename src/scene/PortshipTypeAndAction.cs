/*
 * Portship sizes (Small, Huge) and portship actions (Coming, Waiting, Leaving).
 */
namespace scene
{
	public enum PortshipType
	{
		Small,
		Huge
	}

	public enum PortshipAction
	{
		Coming,
		Waiting,
		Leaving
	}
}
