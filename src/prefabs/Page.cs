using UnityEngine;

namespace prefabs {
/// <summary>
/// A page shown inside the Window; each supplies its own title.
/// </summary>
public abstract class Page : MonoBehaviour {

	public abstract string GetTitle();

	/// <summary>
	/// Prefab assets have no loaded scene, so a null scene name marks an uninstantiated prefab.
	/// </summary>
	public bool IsInstantiated() {
		return gameObject.scene.name != null;
	}

	public void Close() {
		Window.Hide();
	}
}

}
