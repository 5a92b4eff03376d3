/*
 * Decoration item states: not bought, bought, active or reward.
 */
namespace prefabs.shop.page
{
	public enum DecorationsItemState
	{
		NOT_BOUGHT,
		BOUGHT,
		ACTIVE,
		REWARD
	}
}
