/*
 * Holds the game's server-provided configuration: global game settings plus catalogs of buildings,
 * units, achievements, quests, shop items, outposts, avatar items and payment products, most keyed
 * by type string or numeric ID. An instance is read from a version-named cache file by
 * TryReadFromFile, or created empty, and is written back with SaveToFile. After JSON
 * deserialization, OnDeserialized builds the ordered battle and defense unit arrays from the units
 * dictionary. The nested classes get their texts from the localization model and their sprites
 * from ResourceHolder, and several read user and town state through Models, so those must be
 * loaded before these helpers are called.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;
using drataVio.core;
using drataVio.models.types;
using scene;
using Reward = models.types.Reward;

namespace drataVio.models {
    public sealed class Constants : ChangeEventSource<Constants> {

        /// <summary>
        /// The app version is part of the cache file name, so a build only reads constants cached
        /// under its own version; the wildcard pattern below matches the files of every version and
        /// is passed to SaveOne along with the current name.
        /// </summary>
        private static readonly string SERIALIZATION_FILE       = "constants-" + App.APP_VERSION + ".data";
        private static readonly string ALL_SERIALIZATION_FILES  = "constants*.data";

        /// <summary>
        /// These lists fix the order of the unit types. Index i in the battle list pairs with index
        /// i in the defense list, and the same pairs appear in both mapping dictionaries, so all
        /// four must be changed together; OnDeserialized and Unit.GetTypeValue depend on this
        /// order.
        /// </summary>
        private static readonly string[] _battleUnits = new string[] { "trooper", "engineer", "support", "assault", "recon", "specops" };
        private static readonly string[] _defenseUnits = new string[] { "trooper2", "gunner", "support2", "assault2", "sniper", "response" };
        private static readonly Dictionary<string, string> _battleUnit2defenseUnit = new Dictionary<string, string>() {
            { "trooper" , "trooper2" },
            { "engineer"  , "gunner" },
            { "support"    , "support2" },
            { "assault"    , "assault2" },
            { "recon"    , "sniper" },
            { "specops"    , "response" }
        };
        private static readonly Dictionary<string, string> _defenseUnit2battleUnit = new Dictionary<string, string>() {
            { "trooper2" , "trooper" },
            { "gunner"  , "engineer" },
            { "support2"    , "support" },
            { "assault2"    , "assault" },
            { "sniper"    , "recon" },
            { "response"    , "specops" }
        };

        [Serializable]
        public sealed class Game {
            public int gameID;
            public int sectorChangeCoins;
            public int duelChangeCoins;
            public int nextJobCoins;
            public int hofGroupsCoinsFirst;
            public int hofGroupsCoinsSecond;
            public int hofGroupsCoinsThird;
            public int hofGroupsCoinsTopTen;
            public int hofUsersCoinsFirst;
            public int hofUsersCoinsSecond;
            public int hofUsersCoinsThird;
            public int hofUsersCoinsTopTen;
            public int happeningCoinsFirst;
            public int happeningCoinsSecond;
            public int happeningCoinsThird;
            public int happeningCoinsTopTen;
            public int groupHappeningCoinsFirst;
            public int groupHappeningCoinsSecond;
            public int groupHappeningCoinsThird;
            public int groupHappeningCoinsTopTen;
            public int groupWarMaxDuration;
            public int groupWarMaxPoints;
            public int groupWarTickSeconds;
            public int revengeSeconds;
            public int resetAllTrainingCoins;
            public int resetUnitTrainingCoins;
            public int maxSkillPower;
            public int maxSkillHealth;
            public int maxSkillMedEvac;
            public double transportSpeedFactor;
            public double salesBoostFactor;
            public string androidAppStore;
            public string iosAppStore;
            public string wpAppStore;
            public int videoRewardConstructionTime;
            public int videoRewardCoins;
            public Dictionary<string, string> urls;
            public types.VideoReward.VideoRewardProvider videoRewardProvider;

            /// <summary>
            /// Returns the URL stored under key; a missing key is logged as an error and yields an
            /// empty string rather than throwing.
            /// </summary>
            public string TryGetUrl( string key )                           { string url; if( !urls.TryGetValue( key, out url ) ) { Debug.LogError( "couldn't find key '"+key+"'" ); return string.Empty; } return url; }
            /// <summary>
            /// Fields with initializers keep these values when the deserialized data leaves them
            /// out, because Newtonsoft runs the constructor before it fills the members that are
            /// present.
            /// </summary>
            public types.Log.LogLevel maxLogLevel                                 = types.Log.LogLevel.info;
            public string[] logFilters                                      = new string[0];
            public int adPreloaderBaseWaitTime                              = 5;
            public int adPreloaderErrorMaxTime                              = 10 * 60; // 10 minutes
            public int adPreloaderErrorMaxCount                             = 10;
        }

        [Serializable]
        public sealed class Building {
            /// <summary>
            /// Picks the icon for the building's main effect. A production building shows its
            /// resource's icon, and a storage building shows the depot icon named resource +
            /// "Depot" ("iron" gives "ironDepot"). Any other class shows the icon of its own type,
            /// and a name missing from ResourceHolder throws on lookup.
            /// </summary>
            [JsonIgnore]
            public Sprite     primaryEffectWhiteIcon => clazz == "production" 
                ? ResourceHolder.resourcesWhiteNamed[resource] 
                : (clazz == "storage"
                    ? ResourceHolder.buildingWhiteNamed[resource+"Depot"]
                    : ResourceHolder.buildingWhiteNamed[type]
                );

            public string type;
            public string clazz                             = "";
            public string resource                          = "";
            public int maxLevel;
        }

        [Serializable]
        public sealed class Unit {
            public string type;
            public string clazz;                            // "battle" or "defense"
            public int mainLevel;                           // minimum level "main" in order to be able to produce "type";
            public int duration;
            public int health;
            public Ware costs;
            public Dictionary<string, int> power;

            /// <summary>
            /// Defense units have no icons of their own: their type is first translated to the
            /// paired battle type, so "sniper" uses the "recon" icon.
            /// </summary>
            [JsonIgnore]
            public Sprite     typeIcon => ResourceHolder.unitIconsNamed[clazz == "battle" ? type : Models.con.defenseUnit2battleUnit[type]];

            /// <summary>
            /// Unlocked once the town's "main" building has reached mainLevel; this needs the town
            /// model loaded and a "main" entry in its buildings.
            /// </summary>
            public bool IsUnlocked()
                => Models.town.buildings["main"].level >= mainLevel;

            public string GetTitle()
                => Models.i18n.Get( "units_"+type+"_name" );

            /// <summary>
            /// Applies the premium effect only while the user owns the "timeUnits" item. The
            /// "time.units" value is a percentage, so a duration of 100 with an effect of -20 gives
            /// 100 × (1 − 0.2) = 80. Without the item the raw duration is returned as a double.
            /// </summary>
            public double GetDuration()
                => Models.user.premiumItems.ContainsKey( "timeUnits" ) ? duration * (1 + 0.01 * Models.con.premiumItems["timeUnits"].effects["time.units"]) : duration;

            /// <summary>
            /// Position of the type in the fixed order for its class, so battle "recon" gives 4; a
            /// type missing from that list gives -1 from Array.IndexOf.
            /// </summary>
            public int GetTypeValue()
                => Array.IndexOf( clazz == "battle" ? _battleUnits : _defenseUnits, type );
        }

        [Serializable]
        public sealed class Achievement {
            public int acvID;
            public string clazz;
            public string category;
            public string type;
            public string subtype;
            public int[] stages;
            public int[] scores;
            public int[] coinRewards;

            /// <summary>
            /// Number of stages; scores and coinRewards are read with the same clamped stage index,
            /// so their lengths should match stages.
            /// </summary>
            [JsonIgnore]
            public int maxStage => stages.Length;

            /// <summary>
            /// The stage number is appended only for a stage of at least 1 on an achievement with
            /// two or more stages; single-stage achievements show the plain title.
            /// </summary>
            public string GetTitle( int stage ) {
                var title = Models.i18n.Get( "acv_"+acvID+"_title" );
                if( stage >= 1 && maxStage >= 2 )
                    title += " ("+stage+")";
                return title;
            }

            /// <summary>
            /// Describes the requirement for the given stage: GetRequired(stage - 1) maps stage n
            /// to stages[n-1], and stage 0 to stages[0]. A text under the key with "_" plus that
            /// value is tried first, then the general text. The value fills the
            /// &amp;&amp;stageNum&amp;&amp; placeholder, formatted with thousands separators.
            /// </summary>
            public string GetDescription( int stage ) {
                var key = "acv_"+acvID+"_text";
                var stageValue = GetRequired( stage - 1 );
                var stageNum = stageValue.ToString( "N0" );
                return Models.i18n.TryGet( key+"_"+stageValue, "stageNum", stageNum ) ?? Models.i18n.Get( key, "stageNum", stageNum );
            }

            /// <summary>
            /// Stage 0 or below earns nothing, and a stage beyond the last is clamped. With three
            /// stages, GetReward(1) reads coinRewards[0] and GetReward(5) reads coinRewards[2];
            /// GetScore follows the same rule on scores.
            /// </summary>
            public int GetReward( int stage )
                => stage <= 0 ? 0 : coinRewards[( stage >= maxStage ? maxStage : stage )-1];

            public int GetScore( int stage )
                => stage <= 0 ? 0 : scores[( stage >= maxStage ? maxStage : stage )-1];

            /// <summary>
            /// Unlike the reward lookup, this indexes stages without subtracting one. With stages
            /// {10, 50, 100}, GetRequired(0) is 10, GetRequired(1) is 50, and GetRequired(3) or
            /// higher is 100. An empty stages array makes every call throw.
            /// </summary>
            public int GetRequired( int stage )
                => stage <= 0 ? stages[0] : ( stage >= maxStage ? stages[maxStage-1] : stages[stage] );

            /// <summary>
            /// Only exactly one point uses the singular text; zero and all other values use the
            /// plural text.
            /// </summary>
            public string GetScoreText( int stage ) {
                var p = GetScore( stage );
                return p.ToString( "N0" ) + " " + ( p == 1 ? Models.i18n.Get( "acv.points.sg" ) : Models.i18n.Get( "acv.points.pl" ) );
            }

            public Sprite GetIcon()
                => ResourceHolder.achievementsNamed[acvID];
        }

        [Serializable]
        public sealed class Quest {
            public int questID;
            public int iconID;
            public bool isDaily;
            public int trackSort;

            public Reward reward;

            public string GetTitle()
                => Models.i18n.Get( "quest." + questID );

            /// <summary>
            /// The icon is looked up by iconID rather than questID, so several quests can share one
            /// icon.
            /// </summary>
            public Sprite GetIcon()
                => ResourceHolder.questsNamed[iconID];
        }

        /// <summary>
        /// The shop item classes carry the data fields. Their [JsonIgnore] properties look up
        /// sprites and texts by type on each access and throw if ResourceHolder lacks the name.
        /// </summary>
        public sealed class SkinItem {
            public string type;
            public int coin;
            public Dictionary<string, double> effects;
            public int sort;

            [JsonIgnore]
            public Sprite image => ResourceHolder.skinImagesNamed[type];
            [JsonIgnore]
            public Sprite icon => ResourceHolder.skinIconsNamed[type];
        }

        public sealed class BoosterItem {
            public string type;
            public int charges;
            public int coin;
            public Dictionary<string, double> effects;

            [JsonIgnore]
            public string title => Models.i18n.Get( "booster_" + type + "_title" );
            [JsonIgnore]
            public string description => Models.i18n.Get( "booster_" + type + "_description" );
            [JsonIgnore]
            public Sprite icon => ResourceHolder.boosterIconsNamed[type];
        }

        public sealed class PremiumItem {
            public string type;
            public int coin;
            /// <summary>
            /// Effect values keyed by effect name; Unit.GetDuration reads "time.units" from the
            /// "timeUnits" entry.
            /// </summary>
            public Dictionary<string, double> effects;
            public int sort;

            [JsonIgnore]
            public Sprite icon => ResourceHolder.premiumIconsNamed[type];
        }

        public sealed class DurationItem {
            public string type;
            public int duration;
            public int coin;
            public int sort;

            [JsonIgnore]
            public Sprite icon => ResourceHolder.durationIconsNamed[type];
        }

        public sealed class UnitPosition {
            public int position;
            public double effectValue;
        }

        public sealed class TradeWare {
            public int risk;
            public int revenue;
            public double average;
        }

        public class Outpost {
            public int outpostID;
            public string name;
            public int duration;
            public int speed;
            public string ware;
            public int load;

            /// <summary>
            /// Maps each of the four ware types to an outpost ID and to the building or shop keys
            /// for that ware. All five tables list the same four wares and must be kept in step.
            /// StringDictionary stores its keys in lower case, so lookups in those tables ignore
            /// case.
            /// </summary>
            public static readonly Dictionary<string, int> WARETYPE_TO_OUTPOST_ID = new Dictionary<string, int> { { "amber", 1 }, { "iron", 6 }, { "cloth", 14 }, { "silver", 20 } };
            public static readonly StringDictionary WARETYPE_TO_PRODUCTION = new StringDictionary() { { "amber", "amberProduction" }, { "iron", "ironProduction" }, { "cloth", "clothProduction" }, { "silver", "silverProduction" } };
            public static readonly StringDictionary WARETYPE_TO_DEPOT      = new StringDictionary() { { "amber", "amberDepot" }, { "iron", "ironDepot" }, { "cloth", "clothDepot" }, { "silver", "silverDepot" } };
            public static readonly StringDictionary WARETYPE_TO_TRANSPORT  = new StringDictionary() { { "amber", "amberTransport" }, { "iron", "ironTransport" }, { "cloth", "clothTransport" }, { "silver", "silverTransport" } };
            public static readonly StringDictionary WARETYPE_TO_SHOP       = new StringDictionary() { { "amber", "amber" }, { "iron", "iron" }, { "cloth", "cloth" }, { "silver", "silver" } };
            public static readonly StringDictionary SHOP_TO_WARETYPE       = new StringDictionary() { { "amber", "amber" }, { "iron", "iron" }, { "cloth", "cloth" }, { "silver", "silver" } };
        };

        public class AvatarItem {
            public int id;
            public types.AvatarItem.Sex sex;
            public Slot slot;
            public int slotID;
            public string name;
            public int price;
            public DateTime? dtStart;
            public DateTime? dtEnd;

            /// <summary>
            /// Compares by id only. As an overload taking AvatarItem, it is chosen only when the
            /// argument's static type is AvatarItem.
            /// </summary>
            public bool Equals( AvatarItem item ) {
                return item != null && id == item.id;
            }

            public override string ToString()
                => sex + "." + slot + "." + slotID;

            /// <summary>
            /// Ownership wins over every other check, so a bought item still counts after its sale
            /// window closes. Otherwise, a price of -1 marks the item as not for sale, and each
            /// optional date bound is compared with App.ServerNow.
            /// </summary>
            public bool IsBuyableOrBought() {
                if( Models.user.avatarItems.ContainsKey( id ) )
                    return true;
                if( price == -1 )
                    return false;
                if( dtStart != null && App.ServerNow < dtStart ) // valid start exists and this item is not available yet
                    return false;
                if( dtEnd != null && App.ServerNow > dtEnd ) // valid end exists and is before now
                    return false;
                return true;
            }

            /// <summary>
            /// Stricter than IsBuyableOrBought: any start or end date excludes the item even while
            /// that window is open, so only unowned, priced items with no time limit qualify.
            /// </summary>
            public bool CanBeAwarded() {
                if( Models.user.avatarItems.ContainsKey( id ) ) // already bought
                    return false;
                if( price == -1 ) // by definition every item with this price is not available on server
                    return false;
                if( dtStart != null )
                    return false;
                if( dtEnd != null )
                    return false;
                return true;
            }

            /// <summary>
            /// An owned item costs the user nothing.
            /// </summary>
            public int GetUserPrice()
                => Models.user.avatarItems.ContainsKey( id ) ? 0 : price;
        }

        public class TownDecoration {
            public int id;
            public int position;
            public string currency;
            public int price;

            public string GetName()
                => Models.i18n.Get( "townDecoration_" + id + "_name" );
        }

        public class PaymentItem {
            public string productID;
            public double price;
            public Dictionary<string, string> prices;

            /// <summary>
            /// An unknown currency falls back to the USD entry; if USD is missing too, the
            /// dictionary indexer throws KeyNotFoundException.
            /// </summary>
            public string GetPriceByCurrency( string currency ) {
                string price;
                return prices.TryGetValue( currency, out price ) ? price : prices["USD"];
            }
        };

        /// <summary>
        /// Sector IDs fall into numeric bands, one per battle kind. The town and group war tests
        /// include both ends, and challenges take every ID from 1000 up. IsTransport and IsOutpost
        /// exclude both ends, so 600, 699, 700 and 799 return false.
        /// </summary>
        public static class Sector {
            public const int TOWN_SECTOR_START_ID               = 0;
            public const int TOWN_SECTOR_END_ID                 = 9;
            public const int GROUPWAR_SECTOR_START_ID           = 200;
            public const int GROUPWAR_SECTOR_END_ID             = 209;
            public const int HALLOWEEN_BOSS_SECTOR_ID           = 300;
            public const int XMAS_BOSS_SECTOR_ID                = 301;
            public const int EASTER_BOSS_SECTOR_ID              = 302;
            public const int DUEL_SECTOR_ID                     = 500;
            public const int REVENGE_SECTOR_ID                  = 501;
            public const int TRANSPORT_SECTOR_START_ID          = 600;
            public const int TRANSPORT_SECTOR_END_ID            = 699;
            public const int OUTPOST_SECTOR_START_ID            = 700;
            public const int OUTPOST_SECTOR_END_ID              = 799;
            public const int CHALLENGE_SECTOR_START_ID          = 1000;

            public static bool IsChallenge( int sectorID )
                => sectorID >= CHALLENGE_SECTOR_START_ID;
            public static bool IsGroupWar( int sectorID )
                => sectorID >= GROUPWAR_SECTOR_START_ID && sectorID <= GROUPWAR_SECTOR_END_ID;
            public static bool IsRevenge( int sectorID )
                => sectorID == REVENGE_SECTOR_ID;
            public static bool IsDuel( int sectorID )
                => sectorID == DUEL_SECTOR_ID;
            public static bool IsTown( int sectorID )
                => sectorID >= TOWN_SECTOR_START_ID && sectorID <= TOWN_SECTOR_END_ID;
            public static bool IsTransport( int sectorID )
                => sectorID > TRANSPORT_SECTOR_START_ID && sectorID < TRANSPORT_SECTOR_END_ID;
            public static bool IsOutpost( int sectorID )
                => sectorID > OUTPOST_SECTOR_START_ID && sectorID < OUTPOST_SECTOR_END_ID;
            public static bool IsHalloweenBoss( int sectorID )
                => sectorID == HALLOWEEN_BOSS_SECTOR_ID;
            public static bool IsXmasBoss( int sectorID )
                => sectorID == XMAS_BOSS_SECTOR_ID;
            public static bool IsEasterBoss( int sectorID )
                => sectorID == EASTER_BOSS_SECTOR_ID;
        }


        public Game game;
        public Dictionary<string, Building> buildings;
        public Dictionary<string, Unit> units;
        public Dictionary<int, Achievement> achievements;
        public Dictionary<int, Quest> quests;
        public Reward[] dailyRewards;
        public int[] ranks;
        public Dictionary<string, SkinItem> skinItems;
        public Dictionary<string, BoosterItem> boosterItems;
        public Dictionary<string, PremiumItem> premiumItems;
        public Dictionary<string, DurationItem> durationItems;
        public UnitPosition[] battlePositions;
        public UnitPosition[] defensePositions;
        public Dictionary<string, TradeWare> tradeWares;
        public Dictionary<int, Outpost> outposts;
        public Dictionary<int, AvatarItem> avatarItems;
        public Dictionary<int, TownDecoration> townDecorations;
        public Dictionary<int, Reward[]> townMapLoot;
        public int[] challengeRanks;
        public int[][] challengeUnits;
        public int[] challengeRankPoints;
        public Reward[][] challengeAwards;
        public PaymentItem[] paymentItems;

        /// <summary>
        /// These expose the static unit pair tables, which are not serialized, so every instance
        /// shares the same maps.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, string> battleUnit2defenseUnit { get { return _battleUnit2defenseUnit; } }
        [JsonIgnore]
        public Dictionary<string, string> defenseUnit2battleUnit { get { return _defenseUnit2battleUnit; } }

        /// <summary>
        /// Set only by OnDeserialized; an instance made with new Constants() leaves both null.
        /// </summary>
        [JsonIgnore]
        public Unit[] battleUnits { get; private set; }
        [JsonIgnore]
        public Unit[] defenseUnits { get; private set; }

        public int requestSlowSeconds = 5;
        public int requestTimeoutSeconds = 30;

        public override Models.Types type { get { return Models.Types.con; } }

        /// <summary>
        /// Builds a new array on every access, in the order online, offline, applicant.
        /// </summary>
        [JsonIgnore]
        public Sprite[] groupMemberStatusIcons => new Sprite[] {
            ResourceHolder.groupMemberStatusNamed["online"],
            ResourceHolder.groupMemberStatusNamed["offline"],
            ResourceHolder.groupMemberStatusNamed["applicant"]
        };

        /// <summary>
        /// When Load returns null, an empty instance is returned with game and all catalogs null,
        /// so callers must cope with that until constants are filled.
        /// </summary>
        public static Constants TryReadFromFile() {
            var serializer = new FileSerializer<Constants>();
            var con = serializer.Load( SERIALIZATION_FILE );
            if( con == null ) {
                return new Constants();
            }
            else {
                Debug.Log( "loaded constants at version " + con.version );
                return con;
            }
        }

        /// <summary>
        /// Writes under the current version's file name, passing the wildcard pattern that covers
        /// the files of all versions.
        /// </summary>
        public void SaveToFile() {
            var serializer = new FileSerializer<Constants>();
            serializer.SaveOne( SERIALIZATION_FILE, ALL_SERIALIZATION_FILES, this );
        }

        public Sprite GetRankSprite( int rank )
            => ResourceHolder.ranksNamed[rank];

        /// <summary>
        /// Runs after Newtonsoft has filled the fields. Join keeps the order of the static type
        /// lists, not of the dictionary. It drops listed types missing from units, as well as units
        /// whose type is not listed. units must not be null here, or Join throws.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext ctx) {
            battleUnits = _battleUnits.Join(units.Values, (type) => type, (u) => u.type, (type, u) => u).ToArray();
            defenseUnits = _defenseUnits.Join(units.Values, (type) => type, (u) => u.type, (type, u) => u).ToArray();
        }
    }
}
