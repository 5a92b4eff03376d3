using UnityEngine;

namespace models
{
	/// <summary>
	/// The clan-war palette: own side blue, opponent red, won green, trivial results dimmed black.
	/// </summary>
	public static class BraretiaColor
	{
		public static readonly Color BLUE = new Color32(0x2F, 0x8F, 0xD8, 0xFF);
		public static readonly Color RED = new Color32(0xD8, 0x3B, 0x2F, 0xFF);
		public static readonly Color GREEN = new Color32(0x5C, 0xB8, 0x3A, 0xFF);
		public static readonly Color BLACK_A64 = new Color32(0x00, 0x00, 0x00, 0x40);
	}
}
