/*
 * Shows one payment product's coin amount and localized price. A click starts the purchase through
 * App.paymentController, but only while the product reports itself purchasable.
 */
using drataVio;
using drataVio.models;
using drataVio.models.payment;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
	/// <summary>
	/// A coin pack: its coins, the store's price and a buy button, usable only once the store
	/// lists the product.
	/// </summary>
	public class CoinShopItem : MonoBehaviour, IShopItem
	{
		public Text coins;
		public Text price;
		public Button button;

		private ASealPaymentProductModel _product;

		public void Set(ASealPaymentProductModel product)
		{
			_product = product;
			// Each call adds another OnClick listener, so an item should be set only once.
			button.onClick.AddListener(OnClick);
			Refresh();
		}

		public bool HasAction()
		{
			return _product.IsPurchasable();
		}

		public void Action()
		{
			App.paymentController.PurchaseProduct(_product.product);
		}

		public Sprite GetActionIcon()
		{
			return null;
		}

		public string GetActionIconLabel()
		{
			return string.Empty;
		}

		public string GetActionDescription()
		{
			return _product.product.coin + " " + Models.i18n.Get("ware.coin");
		}

		public string GetActionLabel()
		{
			return _product.GetLocalizedPriceString();
		}

		public Color GetActionColor()
		{
			return Color.white;
		}

		public void Select()
		{
		}

		public void Unselect()
		{
		}

		public void OnClick()
		{
			// Checked again on click, since the product's state can change after Refresh last set
			// the button.
			if (HasAction())
			{
				Action();
			}
		}

		public void Refresh()
		{
			coins.text = GetActionDescription();
			price.text = GetActionLabel();
			// Refresh has to run again when the product becomes purchasable, or the button stays
			// disabled.
			button.interactable = HasAction();
		}
	}
}
