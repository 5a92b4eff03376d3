/*
 * Chat channels; the @ in @global escapes the C# keyword, so the member is named global.
 */
namespace drataVio.models.types.Chat
{
	public enum Channel
	{
		none,
		@global,
		group,
		lang,
		system
	}
}
