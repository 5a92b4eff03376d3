namespace drataVio
{
	/// <summary>
	/// The game's log: plain messages from the global Debug go to the engine's log.
	/// </summary>
	public static class Logging
	{
		public static void AddSimpleLogMessage(string message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
