namespace prefabs
{
	/// <summary>
	/// The full-screen training of units.
	/// </summary>
	public class Training : FullscreenWindow
	{
	}
}
