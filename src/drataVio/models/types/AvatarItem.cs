namespace drataVio.models.types
{
	/// <summary>
	/// What avatar items share beyond the constants' entries.
	/// </summary>
	public static class AvatarItem
	{
		public enum Sex
		{
			/// <summary>
			/// Lowercase names, so Enum.ToString and Enum.Parse use lowercase text.
			/// </summary>
			male,
			female
		}
	}
}
