using System.Collections.Generic;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The game's sprites by name (or id). No art ships with the scripts, so each bundle hands out
	/// a blank sprite named after the key the first time that key is asked for.
	/// </summary>
	public static class ResourceHolder
	{
		/// <summary>
		/// Sprites by key; a key not held yet gets a new blank sprite of that name.
		/// </summary>
		public sealed class Bundle<K, V> where V : Object, new()
		{
			private readonly Dictionary<K, V> _items = new Dictionary<K, V>();

			public V this[K key]
			{
				get
				{
					V item;
					if (!_items.TryGetValue(key, out item))
					{
						item = new V { name = key.ToString() };
						_items.Add(key, item);
					}
					return item;
				}
			}

			/// <summary>
			/// The number of keys asked for so far.
			/// </summary>
			public int Count
			{
				get { return _items.Count; }
			}
		}

		public static readonly Sprite emptySprite = new Sprite { name = "empty" };

		public static readonly Bundle<string, Sprite> resourcesNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> resourcesWhiteNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> resourcesGoldNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> buildingsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> buildingWhiteNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> buildingGoldNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> unitIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> unitIconsRedNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> unitFaceActiveIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> skinImagesNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> skinIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> boosterIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> framedBoosterIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> premiumIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> durationIconsNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<string, Sprite> groupMemberStatusNamed = new Bundle<string, Sprite>();
		public static readonly Bundle<int, Sprite> achievementsNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> questsNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> ranksNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> challengeRanksNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> mapImagesNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> avatarIconsNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> avatarItemsNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> avatarFrameNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> townDecorationsNamed = new Bundle<int, Sprite>();
		public static readonly Bundle<int, Sprite> logoGroupSignsNamed = new Bundle<int, Sprite>();
	}
}
