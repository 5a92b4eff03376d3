/*
 * Happening status values in declared order, with upcoming as the zero default.
 */
namespace drataVio.models.types.Happening
{
	public enum Status
	{
		upcoming,
		active,
		warmup,
		cooldown,
		done
	}
}
