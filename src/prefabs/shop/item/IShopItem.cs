/*
 * Shop entry contract in three groups: an action button with HasAction, Action, an icon, labels, a
 * description and a color; selection through Select, Unselect and OnClick; and Refresh.
 */
using UnityEngine;

namespace prefabs.shop.item
{
	public interface IShopItem
	{
		// ================================================================================
		// Action button

		bool HasAction();

		void Action();

		Sprite GetActionIcon();

		string GetActionIconLabel();

		string GetActionDescription();

		string GetActionLabel();

		Color GetActionColor();

		// ================================================================================
		// Selecting

		void Select();

		void Unselect();

		void OnClick();

		// ================================================================================
		// Refreshing

		void Refresh();
	}
}
