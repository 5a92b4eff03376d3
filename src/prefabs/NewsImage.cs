using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// An image of the news: its picture loaded from its address, its size when the HTML gives one,
	/// and the link a tap opens, if it stands inside one.
	/// </summary>
	public class NewsImage : MonoBehaviour, IPointerClickHandler
	{
		public RawImage image;

		public string imageUrl { get; private set; }
		public string linkUrl { get; private set; }

		/// <summary>
		/// A width or height below 0 keeps the prefab's.
		/// </summary>
		public void SetImage(string url, float width, float height, string link)
		{
			imageUrl = url;
			linkUrl = link;
			var rect = (RectTransform)image.transform;
			rect.sizeDelta = new Vector2(width < 0 ? rect.sizeDelta.x : width, height < 0 ? rect.sizeDelta.y : height);
			StartCoroutine(LoadImage());
		}

		/// <summary>
		/// A picture that can't be loaded leaves the image empty.
		/// </summary>
		private IEnumerator LoadImage()
		{
			using (var request = UnityWebRequestTexture.GetTexture(imageUrl))
			{
				yield return request.SendWebRequest();
				if (request.error != null)
				{
					Debug.LogWarning("news image " + imageUrl + ": " + request.error);
					yield break;
				}
				image.texture = DownloadHandlerTexture.GetContent(request);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!string.IsNullOrEmpty(linkUrl))
			{
				Application.OpenURL(linkUrl);
			}
		}
	}
}
