using UnityEngine;

namespace drataVio.models.types
{
	/// <summary>
	/// Where each layer of an avatar drawing sits, per kind of drawing (logo of a male or female
	/// face); the art is laid out so that the layers share one origin.
	/// </summary>
	public sealed class AvatarItemPositions
	{
		public static readonly AvatarItemPositions empty = new AvatarItemPositions();
		public static readonly AvatarItemPositions logoMale = new AvatarItemPositions();
		public static readonly AvatarItemPositions logoFemale = new AvatarItemPositions();

		public Vector2 hairBG;
		public Vector2 capeBG;
		public Vector2 body;
		public Vector2 face;
		public Vector2 dress;
		public Vector2 eyepatch;
		public Vector2 cape;
		public Vector2 beard;
		public Vector2 hair;
		public Vector2 helmet;
		public Vector2 bracer;
	}
}
