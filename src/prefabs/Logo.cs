/*
 * Shows a logo for any profile kind by visiting the profile. Each Visit reuses or creates a
 * matching logo child, scales it to this rect, fills it and resets the optional button. SetData
 * stores the link flag before dispatching through Accept, so the flag is set by the time Visit
 * reads it. User and group visits make the button open the profile when linking is on and the ID
 * is positive. NPC and admin visits leave the button disabled.
 */
using drataVio.core;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class Logo : MonoBehaviour, IProfileView {

		#region inspector fields

		[SerializeField]
		private AvatarLogo avatarLogoPrefab;

		[SerializeField]
		private SimpleLogo simpleLogoPrefab;

		[SerializeField]
		private NpcLogo npcLogoPrefab;

		[SerializeField]
		private AdminLogo adminLogoPrefab;

		[SerializeField]
		private Button button;

		#endregion


		#region IProfileView API

		public void SetData(IProfile profile, bool profileLink = true) {
			this._profileLink = profileLink;
			profile.Accept(this);
		}

		/// <summary>
		/// Replaces all click listeners with the given call, but only when linking is on and a
		/// button is assigned; returns whether the call was installed.
		/// </summary>
		public bool SetOnClickHandler(UnityEngine.Events.UnityAction call) {
			if (!this._profileLink || !this.button) {
				return false;
			}
			this.button.onClick.RemoveAllListeners();
			this.button.onClick.AddListener(call);
			return true;
		}

		#endregion


		#region IProfileVisitor implementation

		public void Visit(IUserProfile profile) {
			var img = this.GetImage<AvatarLogo>();
			if (img == null) {
				img = gameObject.AddInstance(this.avatarLogoPrefab);
				ScaleToParent(transform, img.transform);
			}
			img.SetData(profile.image);

			this.ResetButton();
			// An ID of zero or below gets no link, so the button stays reset, not interactable and
			// without a transition.
			if (!this._profileLink || !this.button || profile.userID <= 0) {
				return;
			}
			this.button.onClick.AddListener(() => {
				Sound.WINDOW_OPEN.Play();
				UserHelpers.DisplayProfile(profile);
			});
			this.button.interactable = true;
			this.button.transition = Selectable.Transition.ColorTint;
			// The avatar frame becomes the tint target, so the button colours show on it.
			this.button.targetGraphic = img.Frame;
		}


		public void Visit(IGroupProfile profile) {
			var img = this.GetImage<SimpleLogo>();
			if (img == null) {
				img = gameObject.AddInstance(this.simpleLogoPrefab);
				ScaleToParent(transform, img.transform);
			}
			img.SetData(profile);

			this.ResetButton();
			if (!this._profileLink || !this.button || profile.groupID <= 0) {
				return;
			}
			this.button.onClick.AddListener(() => {
				Sound.WINDOW_OPEN.Play();
				GroupHelpers.DisplayProfile(profile);
			});
			this.button.interactable = true;
			this.button.transition = Selectable.Transition.ColorTint;
			this.button.targetGraphic = img.shield;
		}


		public void Visit(INpcProfile profile) {
			var img = GetImage<NpcLogo>();
			if (img == null) {
				img = gameObject.AddInstance(npcLogoPrefab);
				ScaleToParent(transform, img.transform);
			}
			img.SetData(profile);
			this.ResetButton();
		}


		public void Visit(IAdminProfile profile) {
			var img = GetImage<AdminLogo>();
			if (img == null) {
				img = gameObject.AddInstance(adminLogoPrefab);
				ScaleToParent(transform, img.transform);
			}
			// The admin logo is only activated or created; it gets no profile data.
			this.ResetButton();
		}

		#endregion


		#region MonoBehaviour

		private void Awake() {
			// A child already placed in the prefab is scaled to fit when the object wakes, before
			// any profile is set.
			if (this.transform.childCount >= 1) {
				ScaleToParent(this.transform, this.transform.GetChild(0));
			}
			if (!this.button) {
				return;
			}
			this.button.colors = scene.ui.UiController.DEFAULT_COLORS;
		}

		#endregion


		#region internal helpers

		/// <summary>
		/// Scans every child and keeps active only those with a T component, deactivating the rest.
		/// It returns that single match, or null with all children hidden, and throws if two
		/// children match.
		/// </summary>
		private T GetImage<T>() where T : MonoBehaviour {
			var result = default(T);
			for (int i = 0, n = transform.childCount; i < n; i++) { // get already instantiated visual, if available
				var tx = transform.GetChild(i);
				var comp = tx.GetComponent<T>();
				if (comp) {
					if (result) {
						throw new System.InvalidOperationException("more than one " + typeof(T) + " found (image = " + result.GetPath() + ", comp = " + comp.GetPath());
					}
					result = comp;
				}
				tx.SetActive(comp);
			}
			return result;
		}


		private void ResetButton() {
			if (!this.button) {
				return;
			}
			this.button.onClick.RemoveAllListeners();
			this.button.interactable = false;
			this.button.transition = Selectable.Transition.None;
		}


		public static void ScaleToParent(Transform parentTx, Transform childTx) {                   // available for ALL prefabs
			var parent = parentTx as RectTransform;
			var child = childTx as RectTransform;
			// Per-axis ratio of parent to child size: a 200x100 parent and a 100x100 child give
			// scale (2, 1, 1).
			float scaleX = parent.rect.width / child.rect.width;
			float scaleY = parent.rect.height / child.rect.height;
			// A non-positive ratio on one axis, such as from a zero-width parent, takes the other
			// axis's ratio.
			if (scaleX <= 0) {
				scaleX = scaleY;
			}
			if (scaleY <= 0) {
				scaleY = scaleX;
			}
			child.localScale = new Vector3(scaleX, scaleY, 1);
		}
		
		#endregion


		#region my attributes

		/// <summary>
		/// Starts as true and is overwritten on every SetData call.
		/// </summary>
		private bool _profileLink = true;

		#endregion
	}
}
