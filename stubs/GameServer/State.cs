// Stand-in for the game servers' database: the in-memory game state, loaded from a seed file
// (JSON, member names as in the classes below and in the protocol classes they hold).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DivinaMProtocol.Common;

namespace GameServer
{
    /// <summary>
    /// The whole world. Partial, so an area file can add the state it keeps.
    /// </summary>
    public partial class State
    {
        /// <summary>Version of the asset file list, also the resource version SystemSeriesRes reports.</summary>
        public int AssetVersion = 1;
        /// <summary>Hours from UTC of the server's day.</summary>
        public int TimeZone = 9;
        /// <summary>Version flags by VersionType number, reported by SystemSeriesRes with the resource versions.</summary>
        public Dictionary<string, int> Versions = new Dictionary<string, int>();
        /// <summary>The server's time when it starts, if the seed sets one (the clock runs on from there); else the real time.</summary>
        public System.DateTimeOffset? Clock;
        /// <summary>Lobby banners; "{base}" in Val or ImageURL stands for this stand-in's address.</summary>
        public List<BannerInfo> Banners = new List<BannerInfo>();
        /// <summary>Files of the asset file list (placeholder bodies); Patch marks those the patch scene fetches.</summary>
        public List<AssetEntry> Assets = new List<AssetEntry>();
        public List<ActivityData> Activities = new List<ActivityData>();
        public List<AssistActivityData> AssistActivities = new List<AssistActivityData>();
        /// <summary>Accounts; one with no Account is taken by the first login of an unknown account.</summary>
        public List<Player> Players = new List<Player>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        public static State Load(string path)
        {
            return JsonSerializer.Deserialize<State>(File.ReadAllText(path), options);
        }

        /// <summary>The account whose character has the invite code (a player's id), or null.</summary>
        public Player PlayerOf(long inviteCode)
        {
            return Players.Find(p => p.Info != null && p.Info.InviteCode == inviteCode);
        }
    }

    public class AssetEntry
    {
        public string Path;
        public bool Patch;
    }

    /// <summary>
    /// One account and its character; Info is null until the character is created.
    /// </summary>
    public partial class Player
    {
        public string Account;
        public string Password;
        public PlayerInfo Info;
        public PlayerPVPInfo PVP = new PlayerPVPInfo();
        public List<CardInfo> Cards = new List<CardInfo>();
        public List<ItemInfo> Items = new List<ItemInfo>();
        /// <summary>Members are card unique ids, one per slot (0 = empty).</summary>
        public List<PartyInfo> Parties = new List<PartyInfo>();
        public byte PVPPartyIndex;
        /// <summary>Ids of the finished tutorials.</summary>
        public List<int> TutorialsDone = new List<int>();
        /// <summary>Facility levels by FacilityType number.</summary>
        public Dictionary<string, short> Facilities = new Dictionary<string, short>();
        public List<AchievementInfo> Achievements = new List<AchievementInfo>();
        public Dictionary<string, int> AchievementCounters = new Dictionary<string, int>();
        public List<AdventurerInfo> Friends = new List<AdventurerInfo>();
        public List<AdventurerInfo> FriendApplies = new List<AdventurerInfo>();
        public List<MailInfo> Mails = new List<MailInfo>();
        public List<AssistBattle> AssistBattles = new List<AssistBattle>();
        public List<TransactionInfo> Transactions = new List<TransactionInfo>();
        public List<long> ConsumedProductSeq = new List<long>();
        public long GuildID;
    }
}
