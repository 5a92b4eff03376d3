/*
 * Avatar item sexes, with male as the zero default and female as the other value.
 */
namespace drataVio.models.types.AvatarItem
{
	public enum Sex
	{
		male,
		female
	}
}
