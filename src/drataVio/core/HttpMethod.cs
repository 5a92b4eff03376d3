namespace drataVio.core
{
	/// <summary>
	/// Every action is a POST of its fields, form-encoded.
	/// </summary>
	public enum HttpMethod
	{
		POST
	}
}
