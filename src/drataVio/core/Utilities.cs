using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.core
{
	/// <summary>
	/// Static helpers for texts (times, short numbers), e-mail checks, button tints and render
	/// textures.
	/// </summary>
	public static class Utilities
	{
		private static readonly Regex EMAIL = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		/// <summary>
		/// Only a typed address is checked, so an empty field shows no error.
		/// </summary>
		public static bool ShouldValidateEmail(string email)
		{
			return !string.IsNullOrEmpty(email) && email.Trim().Length > 0;
		}

		public static bool IsValidEmail(string email)
		{
			return email != null && EMAIL.IsMatch(email.Trim());
		}

		/// <summary>
		/// "m:ss" under an hour, "h:mm:ss" under a day, "dd hh:mm:ss" beyond; negative shows as 0:00.
		/// </summary>
		public static string FormatTime(double seconds)
		{
			return FormatTime(TimeSpan.FromSeconds(Math.Max(0, seconds)));
		}

		public static string FormatTime(TimeSpan span)
		{
			if (span < TimeSpan.Zero) span = TimeSpan.Zero;
			if (span.TotalDays >= 1) return span.ToString(@"d\d\ hh\:mm\:ss");
			if (span.TotalHours >= 1) return span.ToString(@"h\:mm\:ss");
			return span.ToString(@"m\:ss");
		}

		/// <summary>
		/// A local time as a person says it: just the time when it is today and relative is set,
		/// else the short date and time.
		/// </summary>
		public static string GetNaturalTime(this DateTime time, bool relative = true)
		{
			return time.ToString(relative && time.Date == DateTime.Now.Date ? "t" : "g");
		}

		/// <summary>
		/// 950, 12.3k, 4.5M; withSign puts a "+" before positive values.
		/// </summary>
		public static string ShortNum(double value, bool withSign = false)
		{
			var abs = Math.Abs(value);
			string s;
			if (abs >= 1000000) s = (value / 1000000).ToString("0.#") + "M";
			else if (abs >= 10000) s = (value / 1000).ToString("0.#") + "k";
			else s = value.ToString("N0");
			return withSign && value > 0 ? "+" + s : s;
		}

		public static ColorBlock SimpleColorBlock(Color normal, Color highlighted, Color pressed)
		{
			var block = ColorBlock.defaultColorBlock;
			block.normalColor = normal;
			block.highlightedColor = highlighted;
			block.pressedColor = pressed;
			return block;
		}

		public static RenderTexture CreateRgbaRenderTexture(int width, int height, int depth)
		{
			return new RenderTexture(width, height, depth, RenderTextureFormat.ARGB32);
		}

		public static RenderTexture CreateDepthRenderTexture(int width, int height, int depth)
		{
			return new RenderTexture(width, height, depth, RenderTextureFormat.Depth);
		}
	}
}
