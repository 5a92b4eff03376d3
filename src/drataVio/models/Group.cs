/*
 * Models the player's group as a group profile together with its members, applicants, war
 * registration, current group war and the current user's rights inside it. Rights are bit flags
 * tested by HasUserRight, and the group war permission checks build on that test. The war's end
 * time and each war sector's battle state are computed on access from the constants and map models
 * rather than stored. The constants at the end set the limits for member count and the lengths of
 * name, tag, message of the day and profile text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using drataVio.core;
using drataVio.models.profiles;
using drataVio.models.types;

namespace drataVio.models {
    public class Group : ChangeEventSource<Group>, IGroupProfileable {

        /// <summary>
        /// Values combine with bitwise OR; NONE is zero, so every set contains it.
        /// </summary>
        [Flags]
        public enum Rights {
            NONE = 0x00,
            WRITE_MAIL = 0x01,
            QUEUE_WAR = 0x02,
            EDIT_GROUP = 0x04,
            EDIT_MEMBER = 0x08,
            DELETE_GROUP = 0x10
        }

        public class MemberStats {
            public DateTime? lastOnline;
            public int numWars;
            public int numSectors;
            public int numBest;
            public int numDangerous;
            public int numActive;
            public int offensiveUnits;
            public int defensiveUnits;
        }

        public class Member : UserProfile {
            public bool online;
            public bool applicant;
            public DateTime? dtJoin;
            public MemberStats stats;

            /// <summary>
            /// Boss and vice come from groupRank: rank 1 is boss, rank 2 is vice, and any other
            /// rank is neither.
            /// </summary>
            public bool boss => groupRank == 1;
            public bool vice => groupRank == 2;
        }

        public sealed class Applicant : UserProfile {
            public string message;
        }

        public class GroupWarRegistration {
            public IUserProfile member;
            public DateTime dt;
        }

        public class GroupWar {

            public const int MIN_MEMBERS = 3;

            public int warID;
            /// <summary>
            /// Not stored: the end is dtStart plus Models.con.game.groupWarMaxDuration seconds, so
            /// a maximum of 7200 ends the war two hours after dtStart. The constants must be loaded
            /// to read this.
            /// </summary>
            [JsonIgnore]
            public DateTime dtEnd => dtStart + new TimeSpan(0, 0, Models.con.game.groupWarMaxDuration);
            public DateTime dtStart;
            public IGroupProfile opponent;
            public int points;
            public int opponentPoints;

            public Sector[] sectors;

            public class Sector {
                public int sectorID;
                public IProfile owner;
                public string skin;
                public int points;
                public Dictionary<string, int> units;
                public Dictionary<string, int> positions;
                public DateTime? dtBattleEnd;
                public DateTime dtConquer;

                /// <summary>
                /// A battle is active only if its end time is set, lies after App.ServerNow, and
                /// the map still lists a battle under this sector ID; in every other case
                /// GetActiveBattle returns null instead of throwing.
                /// </summary>
                public bool IsBattleActive()
                    => dtBattleEnd != null && dtBattleEnd.Value > App.ServerNow && Models.map.activeBattles.ContainsKey( sectorID );

                public Map.ActiveBattle GetActiveBattle() =>
                    !IsBattleActive() ? null : Models.map.activeBattles[sectorID];
            }
        }

        public int level;
        public Applicant[] applicants;
        public int numUnreadApplications;
        public GroupWarRegistration groupWarRegistration;
        public GroupWar groupWar;
        public Rights userRights;

        /// <summary>
        /// Ten fixed, fully opaque logo colours given as Color32 and converted to Color.
        /// </summary>
        public static readonly Color[] LOGO_COLOR = new Color[10] {
            new Color32( 218, 215, 213, 255 ),
            new Color32( 52, 57, 105, 255 ),
            new Color32( 125, 96, 75, 255 ),
            new Color32( 137, 198, 202, 255 ),
            new Color32( 123, 146, 197, 255 ),
            new Color32( 255, 210, 0, 255 ),
            new Color32( 165, 50, 50, 255 ),
            new Color32( 87, 110, 72, 255 ),
            new Color32( 154, 94, 51, 255 ),
            new Color32( 76, 76, 80, 255 )
        };

        public override Models.Types type { get { return Models.Types.group; } }

        public string name { get; set; }
        public string image { get; set; }

        /// <summary>
        /// Visitor entry point: the view receives this object typed as Group, so its Group overload
        /// is chosen.
        /// </summary>
        public void Accept( IProfileView view ) {
            view.Visit( this );
        }
        public int groupID { get; set; }
        public string tag { get; set; }
        public string bossName { get; set; }
        public int numMembers { get; set; }
        public int rankPoints { get; set; }
        public Dictionary<int, Member> members { get; set; }
        public string profileText { get; set; }
        public string motd { get; set; }
        public bool applying { get; set; }
        public bool searching { get; set; }
        public Achievement[] achievements { get; set; }
        public int groupWarsTotal { get; set; }
        public int groupWarsWon { get; set; }
        public int happeningWins { get; set; }

        /// <summary>
        /// True only if every bit of right is set. With userRights = WRITE_MAIL | QUEUE_WAR (0x03),
        /// QUEUE_WAR gives 0x03 &amp; 0x02 = 0x02, so true. EDIT_GROUP | EDIT_MEMBER needs both
        /// bits, so false.
        /// </summary>
        public bool HasUserRight( Rights right )
            => ( userRights & right ) == right;

        /// <summary>
        /// Compares the stored numMembers, not the members dictionary, with MIN_MEMBERS (3).
        /// </summary>
        public bool IsGroupReadyForGroupWar()
            => numMembers >= GroupWar.MIN_MEMBERS;
        
        /// <summary>
        /// Registering and unregistering require the same QUEUE_WAR right.
        /// </summary>
        public bool CanMyUserRegisterForGroupWar() 
            => HasUserRight( Rights.QUEUE_WAR );

        public bool CanMyUserUnregisterFromGroupWar()
            => HasUserRight( Rights.QUEUE_WAR );

        public const int MAX_MEMBERS            = 20;
        public const int MIN_NAME_LENGTH        = 3;
        public const int MAX_NAME_LENGTH        = 31;
        public const int MIN_TAG_LENGTH         = 2;
        public const int MAX_TAG_LENGTH         = 4;
        public const int MAX_MOTD_LENGTH        = 100;
        public const int MAX_PROFILE_LENGTH     = 250;
    }
}
