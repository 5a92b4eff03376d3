using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// Extension methods shared by the scripts: object activity and paths, prefab instances, rich
	/// text, input checks, time texts, shuffling and JSON.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// A wait that starts when called, e.g. as a later step of a promise chain.
		/// </summary>
		public static Func<RSG.IPromise> WaitUntilFunc(this RSG.IPromiseTimer timer, Func<RSG.TimeData, bool> predicate)
		{
			return () => timer.WaitUntil(predicate);
		}

		public static void SetActive(this Component component, bool active = true)
		{
			component.gameObject.SetActive(active);
		}

		/// <summary>
		/// A copy of the prefab as the last child of parent; it keeps the prefab's active state.
		/// </summary>
		public static T AddInstance<T>(this GameObject parent, T prefab) where T : Component
		{
			var instance = UnityEngine.Object.Instantiate(prefab, parent.transform, false);
			instance.name = prefab.name;
			return instance;
		}

		/// <summary>
		/// A copy of the prefab object as the last child of parent, by its component T.
		/// </summary>
		public static T AddInstance<T>(this GameObject parent, GameObject prefab) where T : Component
		{
			return parent.AddInstance(prefab.transform).GetComponent<T>();
		}

		/// <summary>
		/// Gives a render texture the colour format every platform renders to (8 bits a channel).
		/// </summary>
		public static void SetSupportedRenderTextureFormat(this Component component, RenderTexture texture)
		{
			texture.format = RenderTextureFormat.ARGB32;
		}

		/// <summary>
		/// The names from the root down, e.g. "UiController/Fullscreen/AccountDeleted".
		/// </summary>
		public static string GetPath(this GameObject go)
		{
			var parent = go.transform.parent;
			return parent == null ? go.name : parent.gameObject.GetPath() + "/" + go.name;
		}

		public static string GetPath(this Component component)
		{
			return component.gameObject.GetPath();
		}

		public static string Bold(this string s)
		{
			return "<b>" + s + "</b>";
		}

		public static string Italic(this string s)
		{
			return "<i>" + s + "</i>";
		}

		public static string Size(this string s, int size)
		{
			return "<size=" + size + ">" + s + "</size>";
		}

		public static string Color(this string s, string color)
		{
			return "<color=" + color + ">" + s + "</color>";
		}

		public static string Color(this string s, Color color)
		{
			Color32 c = color;
			return s.Color("#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2"));
		}

		/// <summary>
		/// True when the trimmed text has between min and max characters, both included.
		/// </summary>
		public static bool CheckLength(this string s, int min, int max)
		{
			var length = (s ?? "").Trim().Length;
			return length >= min && length <= max;
		}

		public static bool IsValidEmail(this string email)
		{
			return Utilities.IsValidEmail(email);
		}

		public static string FormatTime(this double seconds)
		{
			return Utilities.FormatTime(seconds);
		}

		public static string FormatTime(this TimeSpan span)
		{
			return Utilities.FormatTime(span);
		}

		/// <summary>
		/// Shuffles the list in place (Fisher-Yates) with Unity's random numbers.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (var i = list.Count - 1; i > 0; i--)
			{
				var j = UnityEngine.Random.Range(0, i + 1);
				var t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}

		public static string Serialize(this object o)
		{
			return JsonConvert.SerializeObject(o);
		}

		public static T Deserialize<T>(this string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
