using drataVio;
using prefabs.shop.item;
using UnityEngine;

namespace prefabs.shop.page
{
	/// <summary>
	/// The shop's coins page: one item per product of the payment controller, rebuilt each time it
	/// is shown, so store prices that arrived meanwhile are shown.
	/// </summary>
	public class CoinsPage : MonoBehaviour
	{
		public Transform list;
		public CoinShopItem prefab;

		private void OnEnable()
		{
			foreach (Transform item in list)
			{
				Destroy(item.gameObject);
			}

			foreach (var product in App.paymentController.GetProducts())
			{
				var item = Instantiate(prefab, list);
				item.name = product.product.productID;
				item.gameObject.SetActive(true);
				item.Set(product);
			}
		}
	}
}
