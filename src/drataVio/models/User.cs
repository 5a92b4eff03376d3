using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using drataVio.models.profiles;
using drataVio.models.types;

namespace drataVio.models {
    /// <summary>
    /// The player's own user: profile, progress, owned items and quests.
    /// </summary>
    public sealed class User : ChangeEventSource<User>, IUserProfileable {

        public sealed class UserQuest {

            public sealed class QuestObjective {

                /// <summary>
                /// Objectives that the client completes itself (by id), e.g. TEXAS: open the happening.
                /// </summary>
                public enum ClientObjective {
                    TEXAS = 30
                }

                public int objectiveID;
                public bool completed;

                [JsonIgnore]
                public string description => Models.i18n.Get( "quest.objective." + objectiveID );
            }

            public int questID;
            public bool completed;
            public bool tracked;
            public DateTime? dtEnd;
            public QuestObjective[] objectives;

            public Constants.Quest GetCon()
                => Models.con.quests[questID];

            /// <summary>
            /// The first objective not yet completed, null when all are.
            /// </summary>
            public QuestObjective GetNextObjective()
                => objectives.FirstOrDefault( o => !o.completed );
        }

        /// <summary>
        /// A running seasonal event: tokens collected toward the reward; null while none runs.
        /// </summary>
        public sealed class EasterEvent {
            public int eggs;
            public int eggsNeeded;
        }

        public sealed class XmasEvent {
            public int stars;
            public int starsNeeded;
        }

        public sealed class HalloweenEvent {
            public int bats;
            public int batsNeeded;
            public int pumpkins;
            public int pumpkinsNeeded;
            public int spiders;
            public int spidersNeeded;
        }

        /// <summary>
        /// The stage reached in an achievement, the progress counted toward the next and when the
        /// last stage was reached.
        /// </summary>
        public sealed class UserAchievement {
            public int stage;
            public int progress;
            public DateTime? dtDone;
        }

        public override Models.Types type => Models.Types.user;

        public int userID { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public int rank { get; set; }
        public IGroupProfile group { get; set; }
        public int groupRank { get; set; }
        public Achievement[] latestAchievements { get; set; }
        public types.UserProfile.FriendStatus friendStatus { get; set; }
        public int iteration { get; set; }
        public int[] townDecorations { get; set; }
        public Dictionary<string, int> builtBuildings { get; set; }

        public bool isAdmin;
        public bool hasGroup;
        public int rankPoints;
        public int coin;
        public int numUnreadMessages;
        public Dictionary<int, UserAchievement> achievements = new Dictionary<int, UserAchievement>();
        public int numUnreadAchievements;

        /// <summary>
        /// Percent of the way from this rank's points to the next rank's (con.ranks); 100 at the
        /// last rank.
        /// </summary>
        [JsonIgnore]
        public int rankProgress {
            get {
                var ranks = Models.con.ranks;
                if( rank >= ranks.Length )
                    return 100;
                int from = ranks[rank - 1], to = ranks[rank];
                return Math.Max( 0, Math.Min( 100, ( rankPoints - from ) * 100 / ( to - from ) ) );
            }
        }
        public int rewardedVideoToken;
        /// <summary>
        /// The login: an e-mail (verified or not yet) and/or a Facebook connection; terms the
        /// player has still to accept.
        /// </summary>
        public string email;
        public bool hasEmail;
        public bool needsVerification;
        public bool hasFacebook;
        public bool mustAcceptTerms;
        /// <summary>
        /// Owned items by type or id, with the time each was got or runs out.
        /// </summary>
        public Dictionary<string, DateTime> premiumItems = new Dictionary<string, DateTime>();
        public Dictionary<string, DateTime> durationItems = new Dictionary<string, DateTime>();
        public Dictionary<int, DateTime> avatarItems = new Dictionary<int, DateTime>();
        public List<string> tutorial = new List<string>();
        public UserQuest[] quests = new UserQuest[0];
        public EasterEvent easterEvent;
        public XmasEvent xmasEvent;
        public HalloweenEvent halloweenEvent;
        public Inventory inventory = new Inventory();
        /// <summary>
        /// Booster charges by booster type.
        /// </summary>
        public Dictionary<string, int> boosters = new Dictionary<string, int>();
        public string currentSkin = "";

        public void Accept( IProfileView view ) {
            view.Visit( this );
        }

        public bool IsMyUser()
            => true;

        /// <summary>
        /// When the player last read the news (none yet: null).
        /// </summary>
        public DateTime? dtNewsRead;

        /// <summary>
        /// News is out that the player has not read since it came out.
        /// </summary>
        public bool NewsUnread()
            => Models.all.NewsAvailable() && !( dtNewsRead >= Models.all.latestNews );

        /// <summary>
        /// Tells the server that the client objective is done when it is the next objective of one
        /// of the user's open quests.
        /// </summary>
        public void HandleClientQuestProgress( UserQuest.QuestObjective.ClientObjective objective ) {
            var id = (int) objective;
            if( quests.Any( q => !q.completed && q.GetNextObjective()?.objectiveID == id ) )
                new core.actions.ModifyUserSystem( "clientObjective", id.ToString() ).Run();
        }

        /// <summary>
        /// Trade prices rise by the game's sales boost while the "salesBoost" item runs.
        /// </summary>
        public double GetSalesBoostFactor()
            => durationItems.TryGetValue( "salesBoost", out var end ) && end > App.ServerNow ? Models.con.game.salesBoostFactor : 1.0;
    }
}
