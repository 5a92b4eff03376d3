namespace prefabs
{
	/// <summary>
	/// The full-screen quest book, where a completed quest's reward is collected.
	/// </summary>
	public class Quests : FullscreenWindow
	{
	}
}
