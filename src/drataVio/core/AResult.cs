namespace drataVio.core
{
	/// <summary>
	/// Base of every action's result, read from the answer's "result" object.
	/// </summary>
	public abstract class AResult
	{
	}
}
