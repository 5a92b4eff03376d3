using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// A button of a pick-one group that shows being the picked one by its size.
	/// </summary>
	public class ScaleBySelectButton : Button
	{
		private const float SELECTED_SCALE = 1.2f;

		public void SetOnClickListener(UnityAction call)
		{
			onClick.RemoveAllListeners();
			onClick.AddListener(call);
		}

		public void RefreshStatus(bool selected)
		{
			transform.localScale = Vector3.one * (selected ? SELECTED_SCALE : 1f);
		}
	}
}
