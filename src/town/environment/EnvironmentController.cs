using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using drataVio.models.profiles;
using town.citizens;
using UnityEngine;

namespace town.environment {
	/// <summary>
	/// The town around the buildings: side buildings that grow with the town, the owner's
	/// decorations and the citizens. Registered, it follows the player's own user; SetSimple shows
	/// another owner's town until Register is called again.
	/// </summary>
	public class EnvironmentController : MonoBehaviour {
		public GameObject[] sideBuildings;
		/// <summary>
		/// Children named by decoration id.
		/// </summary>
		public Transform decorations;
		public CitizenSystemController citizens;

		private bool _registered;

		/// <summary>
		/// One side building for every two built buildings.
		/// </summary>
		public static int GetNumSideBuildings(Dictionary<string, int> builtBuildings) {
			return builtBuildings.Values.Count(level => level > 0) / 2;
		}

		public void Register() {
			if (_registered) { return; }

			ChangeEventSource<User>.Changed += Refresh;
			_registered = true;
			ShowCitizens(Models.user);
		}

		public void Unregister() {
			if (!_registered) { return; }

			ChangeEventSource<User>.Changed -= Refresh;
			_registered = false;
		}

		/// <summary>
		/// Shows the owner's town, display-only: citizens and decorations only if asked for.
		/// </summary>
		public void SetSimple(IUserProfileable owner, bool withCitizens, bool withDecorations) {
			Unregister();
			Show(owner, withDecorations);
			if (withCitizens) {
				ShowCitizens(owner);
			} else {
				HideCitizens();
			}
		}

		public void ShowCitizens(IUserProfileable owner) {
			citizens.Show(owner);
		}

		public void HideCitizens() {
			citizens.Hide();
		}

		private void Refresh() {
			Show(Models.user, true);
		}

		private void Show(IUserProfileable owner, bool withDecorations) {
			int numSideBuildings = GetNumSideBuildings(owner.builtBuildings);
			for (int i = 0; i < sideBuildings.Length; i++) {
				sideBuildings[i].SetActive(i < numSideBuildings);
			}

			foreach (Transform decoration in decorations) {
				decoration.gameObject.SetActive(withDecorations && owner.townDecorations != null
					&& owner.townDecorations.Contains(int.Parse(decoration.name)));
			}
		}
	}
}
