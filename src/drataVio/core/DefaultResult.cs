namespace drataVio.core
{
	/// <summary>
	/// The result of actions whose answer carries nothing beyond the changed models and events.
	/// </summary>
	public sealed class DefaultResult : AResult
	{
	}
}
