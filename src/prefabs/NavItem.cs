/*
 * Navigation entry that forwards pointer clicks to the NavItemGroup it was registered with. When
 * pressed, enabledState is shown and disabledState hidden; an unpressed item's disabled look sits
 * at half alpha and becomes fully opaque while hovered.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace prefabs
{
	public class NavItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public GameObject enabledState;
		public CanvasGroup disabledState;
		private const float DISABLED_ALPHA = 0.5f;
		[Tooltip("Meant to be used by listeners, will normally default to an AFullscreenSubpage")]
		public GameObject payload;

		private NavItemGroup _navItemGroup;
		
		public void Register(NavItemGroup navItemGroup)
		{
			_navItemGroup = navItemGroup;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			_navItemGroup.OnNavItemClick(this);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			disabledState.alpha = 1;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			disabledState.alpha = DISABLED_ALPHA;
		}

		public bool IsPressed()
		{
			return enabledState.activeSelf;
		}

		/// <summary>
		/// Returns the T component on payload, or Unity's null when payload has none.
		/// </summary>
		public T GetPayloadAs<T>() where T : Component
		{
			return payload.GetComponent<T>();
		}

		public void SetPressed(bool pressed)
		{
			enabledState.SetActive(pressed);
			disabledState.SetActive(!pressed);
			if (!pressed)
			{
				disabledState.alpha = DISABLED_ALPHA;
			}
		}
	}
}
