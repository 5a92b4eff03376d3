/*
 * Log levels in declared order, running from none at 0 up to info at 3.
 */
namespace drataVio.models.types.Log
{
	public enum LogLevel
	{
		none,
		error,
		warn,
		info
	}
}
