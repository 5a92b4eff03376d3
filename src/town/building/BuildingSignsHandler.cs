/*
 * Floating signs above a building: buildable, upgradable, upgrade percentage and a resource pickup
 * sign. The controller creates it, and Init places it and records the building type. A click on
 * the resource sign goes to the registered callback; any other click opens the upgrade page for
 * that type.
 */
using drataVio.core;

using prefabs;

using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace town.building {
	public class BuildingSignsHandler : MonoBehaviour, IPointerClickHandler {
		public Animator buildableSign;
		public ParticleSystem upgradableSign;
		public Animator progressSign;
		public Text progressText;
		public Animator resourceSign;
		public MeshRenderer meshRenderer;
		public SpriteRenderer resourceRenderer;

		private Action<Vector2> _clickCallback;
		private string _buildingType;

		public void Init(string buildingType, Vector3 position) {
			_buildingType = buildingType;
			transform.localPosition = position;
		}

		public void SetResourceTexture(string resourceName) {
			// Sprite lookup is keyed by resource name, so the name must be a key there.
			resourceRenderer.sprite = scene.ResourceHolder.resourcesGoldNamed[resourceName];
		}

		public void SetResourceClickCallback(Action<Vector2> callback) {
			_clickCallback = callback;
		}

		public void OnPointerClick(PointerEventData eventData) {
			// The raycast target must be the resource sign itself. With no callback set, such as
			// for a building with neither wares nor transport, the click opens the upgrade page
			// instead.
			if (eventData.pointerCurrentRaycast.gameObject == resourceSign.gameObject && _clickCallback != null) {
				_clickCallback(eventData.pressPosition);
			} else {
				Window.Show<BuildingUpgradePage>(p => p.SetType(_buildingType));
			}
		}

		public void Refresh(bool buildable, bool upgradable, bool hasNext) {
			buildableSign.SetActive(buildable);
			upgradableSign.SetActive(upgradable);
			progressSign.SetActive(hasNext);

			// The resource sign moves to (0, 4, 0.5) while the progress or buildable sign is
			// shown, and back to the origin otherwise.
			resourceSign.transform.localPosition = (hasNext || buildable)
				? new Vector3(0.0f, 4.0f, 0.5f)
				: Vector3.zero;
		}

		/// <summary>
		/// Refresh never reactivates the resource sign; only the resource handlers' AdjustSign
		/// does.
		/// </summary>
		public void HideAll() {
			buildableSign.SetActive(false);
			upgradableSign.SetActive(false);
			progressSign.SetActive(false);
			resourceSign.SetActive(false);
		}

		public void Progress(double progress) {
			// "P0" renders a whole percentage per the current culture, so 0.456 shows as about 46
			// percent.
			progressText.text = progress.ToString("P0");
		}
	}
}
