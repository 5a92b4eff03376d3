/*
 * Palette constants as read-only statics; the Color32 entries turn byte channels into Unity's 0 to
 * 1 range.
 */
using UnityEngine;

namespace models
{
	/// <summary>
	/// The game's palette: text and icon colours, their 64-alpha variants (A64) and the button tints.
	/// </summary>
	public static class VikColor
	{
		public static readonly Color BLUE = new Color32(0x01, 0xAD, 0xEF, 0xFF);
		public static readonly Color GREEN = new Color32(0x8C, 0xC6, 0x3F, 0xFF);
		public static readonly Color RED = new Color32(0xE8, 0x3A, 0x2E, 0xFF);
		public static readonly Color GOLD = new Color32(0xF5, 0xC2, 0x42, 0xFF);
		/// <summary>
		/// WHITE is a light grey; TRUE_WHITE is pure white.
		/// </summary>
		public static readonly Color WHITE = new Color32(0xE6, 0xE6, 0xE6, 0xFF);
		/// <summary>
		/// The A64 variants keep the full colour's RGB with alpha 0x40, which is 64 of 255.
		/// </summary>
		public static readonly Color BLUE_A64 = new Color32(0x01, 0xAD, 0xEF, 0x40);
		public static readonly Color GREEN_A64 = new Color32(0x8C, 0xC6, 0x3F, 0x40);
		public static readonly Color RED_A64 = new Color32(0xE8, 0x3A, 0x2E, 0x40);
		public static readonly Color TRUE_WHITE = Color.white;
		/// <summary>
		/// Built as a float Color, so its alpha of 32/255 is about 0.125.
		/// </summary>
		public static readonly Color TRUE_WHITE_A32 = new Color(1f, 1f, 1f, 32f / 255f);
		public static readonly Color TRUE_BLACK = Color.black;
		public static readonly Color HIDDEN = Color.clear;

		public static readonly Color BUTTON_NORMAL_COLOR = Color.white;
		public static readonly Color BUTTON_HIGHLIGHTED_COLOR = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
		public static readonly Color BUTTON_PRESSED_COLOR = new Color32(0xC8, 0xC8, 0xC8, 0xFF);
	}
}
