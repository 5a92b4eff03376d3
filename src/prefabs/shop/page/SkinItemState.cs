/*
 * Skin item states (not bought, bought or active), with NOT_BOUGHT as the default.
 */
namespace prefabs.shop.page
{
	public enum SkinItemState
	{
		NOT_BOUGHT,
		BOUGHT,
		ACTIVE
	}
}
