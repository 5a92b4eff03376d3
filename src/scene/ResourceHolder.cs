/*
 * Loads named sprite folders from Resources into static dictionaries when the class is first used,
 * and serves them by key. A key a bundle lacks falls back to emptySprite. Each Bundle converts
 * file names into its key type, so string bundles use names as they are and int bundles need
 * numeric names. Static initializers run in declaration order, so every bundle loads its whole
 * folder during type initialization.
 */
using System.Collections.Generic;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The game's sprites by name (or id). No art ships with the scripts: each bundle holds the
	/// blank placeholder sprites of its folder under Resources/sprites/, one per key.
	/// </summary>
	public static class ResourceHolder
	{
		/// <summary>
		/// The sprites of one folder, keyed by file name.
		/// </summary>
		public sealed class Bundle<K, V> where V : Object, new()
		{
			private readonly Dictionary<K, V> _items = new Dictionary<K, V>();

			public Bundle(string folder)
			{
				// Resources.LoadAll reads every asset of type V under "sprites/" plus the folder
				// name, subfolders included.
				foreach (var item in Resources.LoadAll<V>("sprites/" + folder))
				{
					// Names convert with the invariant culture, so a file named "12" becomes key
					// 12 in an int bundle. A non-numeric name there throws during type
					// initialization, and two files with one name throw on Add.
					_items.Add((K)System.Convert.ChangeType(item.name, typeof(K), System.Globalization.CultureInfo.InvariantCulture), item);
				}
			}

			/// <summary>
			/// The sprite of that key; a key the bundle doesn't hold gets the empty sprite.
			/// </summary>
			public V this[K key]
			{
				get
				{
					V item;
					// For a V other than Sprite, the as-cast yields null instead of the empty
					// sprite.
					return _items.TryGetValue(key, out item) ? item : emptySprite as V;
				}
			}

			/// <summary>
			/// The number of sprites held.
			/// </summary>
			public int Count
			{
				get { return _items.Count; }
			}
		}

		/// <summary>
		/// The fallback for missing keys is built in code rather than loaded, so it exists even
		/// when a folder is empty.
		/// </summary>
		public static readonly Sprite emptySprite = new Sprite { name = "empty" };

		/// <summary>
		/// String-keyed bundles use the file names as keys.
		/// </summary>
		public static readonly Bundle<string, Sprite> resourcesNamed = new Bundle<string, Sprite>("resources");
		public static readonly Bundle<string, Sprite> resourcesWhiteNamed = new Bundle<string, Sprite>("resourcesWhite");
		public static readonly Bundle<string, Sprite> resourcesGoldNamed = new Bundle<string, Sprite>("resourcesGold");
		public static readonly Bundle<string, Sprite> buildingsNamed = new Bundle<string, Sprite>("buildings");
		public static readonly Bundle<string, Sprite> buildingWhiteNamed = new Bundle<string, Sprite>("buildingWhite");
		public static readonly Bundle<string, Sprite> buildingGoldNamed = new Bundle<string, Sprite>("buildingGold");
		public static readonly Bundle<string, Sprite> unitIconsNamed = new Bundle<string, Sprite>("unitIcons");
		public static readonly Bundle<string, Sprite> unitIconsRedNamed = new Bundle<string, Sprite>("unitIconsRed");
		public static readonly Bundle<string, Sprite> unitFaceActiveIconsNamed = new Bundle<string, Sprite>("unitFaceActiveIcons");
		public static readonly Bundle<string, Sprite> skinImagesNamed = new Bundle<string, Sprite>("skinImages");
		public static readonly Bundle<string, Sprite> skinIconsNamed = new Bundle<string, Sprite>("skinIcons");
		public static readonly Bundle<string, Sprite> boosterIconsNamed = new Bundle<string, Sprite>("boosterIcons");
		public static readonly Bundle<string, Sprite> framedBoosterIconsNamed = new Bundle<string, Sprite>("framedBoosterIcons");
		public static readonly Bundle<string, Sprite> premiumIconsNamed = new Bundle<string, Sprite>("premiumIcons");
		public static readonly Bundle<string, Sprite> durationIconsNamed = new Bundle<string, Sprite>("durationIcons");
		public static readonly Bundle<string, Sprite> groupMemberStatusNamed = new Bundle<string, Sprite>("groupMemberStatus");
		/// <summary>
		/// Int-keyed bundles require every file name in their folder to parse as an integer.
		/// </summary>
		public static readonly Bundle<int, Sprite> achievementsNamed = new Bundle<int, Sprite>("achievements");
		public static readonly Bundle<int, Sprite> questsNamed = new Bundle<int, Sprite>("quests");
		public static readonly Bundle<int, Sprite> ranksNamed = new Bundle<int, Sprite>("ranks");
		public static readonly Bundle<int, Sprite> challengeRanksNamed = new Bundle<int, Sprite>("challengeRanks");
		public static readonly Bundle<int, Sprite> mapImagesNamed = new Bundle<int, Sprite>("mapImages");
		public static readonly Bundle<int, Sprite> avatarIconsNamed = new Bundle<int, Sprite>("avatarIcons");
		public static readonly Bundle<int, Sprite> avatarItemsNamed = new Bundle<int, Sprite>("avatarItems");
		public static readonly Bundle<int, Sprite> avatarFrameNamed = new Bundle<int, Sprite>("avatarFrame");
		public static readonly Bundle<int, Sprite> townDecorationsNamed = new Bundle<int, Sprite>("townDecorations");
		public static readonly Bundle<int, Sprite> logoGroupSignsNamed = new Bundle<int, Sprite>("logoGroupSigns");
	}
}
