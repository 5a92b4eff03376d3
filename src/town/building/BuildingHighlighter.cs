/*
 * Swaps the first material of given renderers between paired default and highlight materials,
 * matched by array index. The static entry point works through the most recently awakened
 * instance, so one must exist before any hover.
 */
using UnityEngine;

namespace town.building {
	public class BuildingHighlighter : MonoBehaviour {
		/// <summary>
		/// Parallel to highlightMaterial: entry i in each array forms a pair.
		/// </summary>
		public Material[] defaultMaterial;

		public Material[] highlightMaterial;

		private static BuildingHighlighter _instance;

		private void Awake() {
			_instance = this;
		}

		public static void UpdateMaterial (Renderer[] renderer, bool hovered)
		{
			if (hovered) 
			{
				foreach(Renderer r in renderer)
				{
					for (int i = 0; i < _instance.defaultMaterial.Length; i++) 
					{
						// Compared by reference against slot 0 only. A renderer whose first
						// material is not listed stays unchanged.
						if ( _instance.defaultMaterial[i] == r.sharedMaterials[0])
						{
							// sharedMaterials returns a copy, so the array is edited and then
							// assigned back.
							Material[] sharedMaterials = r.sharedMaterials;
							sharedMaterials[0] = _instance.highlightMaterial[i];
							r.sharedMaterials = sharedMaterials;
							break;
						}
					}
				}
			} 
			else 
			{
				foreach(Renderer r in renderer)
				{
					for (int i = 0; i < _instance.highlightMaterial.Length; i++) 
					{
						if ( _instance.highlightMaterial[i] == r.sharedMaterials[0])
						{
							Material[] sharedMaterials = r.sharedMaterials;
							sharedMaterials[0] = _instance.defaultMaterial[i];
							r.sharedMaterials = sharedMaterials;
							break;
						}
					}

				}
			}
		}
	}
}
