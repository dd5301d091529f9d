/*
 * Groups request and response pairs that fetch parts of the player's data from the game server:
 * the inventory, social lists and mail, extended info, activities, and system time and versions.
 * It also covers activation code and note updates. Requests carry little beyond GameServerReq,
 * while the responses bundle the data. Most response collections default to null, so a reader
 * checks each one before use. Only PlayerExtendInfoSeriesReq overrides GetDBflag in this file.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using DivinaMProtocol.Tutorial;
using DivinaMProtocol.Common;


namespace DivinaMProtocol.Player
{
    #region InventorySeries
    public class InventorySeriesReq : GameServerReq
    {
        
    }

    /// <summary>
    /// Both bags are null unless set; once an ItemBag exists, its own list starts empty.
    /// </summary>
    public class InventorySeriesRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public ItemBag m_ItemBag;
        [DefaultValue(null)]
        [JsonName("b")]
        public CardBag m_CardBag;
    }
    #endregion

    #region SocietySeries
    public class SocietySeriesReq : GameServerReq
    {
    }
    
    /// <summary>
    /// Carries three AdventurerInfo lists, the mail list and a list of deleted friend IDs, each
    /// null unless filled.
    /// </summary>
    public class SocietySeriesRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public List<AdventurerInfo> m_FriendList;
        [JsonName("b")]
        [DefaultValue(null)]
        public List<AdventurerInfo> m_FriendApplyList;
        [DefaultValue(null)]
        [JsonName("c")]
        public List<MailInfo> m_MailList;
        [DefaultValue(null)]
        [JsonName("d")]
        public List<Int64> m_BeDeletedFriendIDlist;
        [DefaultValue(null)]
        [JsonName("e")]
        public List<AdventurerInfo> m_BeConfirmedFriendlist;
    }
    #endregion

    #region 不定時同步內容
    public class PlayerExtendInfoSeriesReq : GameServerReq
    {
        /// <summary>
        /// Returns one fixed flag for this request; the other requests in this file keep the base
        /// GetDBflag.
        /// </summary>
        public override long GetDBflag()
        {
            return 0x8100000400;
        }
    }
    /// <summary>
    /// Bundles tutorial, party, territory, facility, pocket item, talent, achievement, consumption,
    /// added service and consumed product data into one response.
    /// </summary>
    public class PlayerExtendInfoSeriesRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public TutorialInfo m_Tutorialinfo;

        [JsonName("b")]
        [DefaultValue(null)]
        public List<PartyInfo> m_PartyList;
        /// <summary>
        /// A byte that defaults to 0; nothing here checks it against the size of m_PartyList.
        /// </summary>
        [JsonName("c")]
        [DefaultValue(0)]
        public byte m_PVPPartyIndex;

        [JsonName("d")]
        [DefaultValue(null)]
        public TerritoryInfo m_TerritoryInfo;

        [JsonName("e")]
        [DefaultValue(null)]
        public NotifyFacilityInfo m_Facility;

        /// <summary>
        /// The dictionaries in this response all use string keys. Pocket items and achievement
        /// counters map to int, and consumption records map to short.
        /// </summary>
        [JsonName("f")]
        [DefaultValue(null)]
        public Dictionary<string, int> m_dicPocketItem;

        [JsonName("g")]
        [DefaultValue(null)]
        public List<int> m_TalentList;

        [JsonName("h")]
        [DefaultValue(null)]
        public Dictionary<string, AchievementInfo> m_dicAchievement;

         [JsonName("i")]
        [DefaultValue(null)]
        public Dictionary<string, int> m_dicAchievementCounter;

        [JsonName("j")]
        [DefaultValue(null)]
        public Dictionary<string, short> m_dicConsumptionRecord;

        [JsonName("k")]
        [DefaultValue(null)]
        public List<AddedServiceData> m_AddedServiceData;

        [JsonName("l")]
        [DefaultValue(null)]
        public List<Int64> m_ConsumedProductSeq;
    }
    #endregion


    #region ActivitySeries
    public class ActivitySeriesReq : GameServerReq
    {
    }
    
    /// <summary>
    /// Active and recent lists are kept separate for both activities and bonus areas.
    /// </summary>
    public class ActivitySeriesRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public List<ActivityData> m_listActiveActivity;
        [JsonName("b")]
        [DefaultValue(null)]
        public List<ActivityData> m_listRecentActivity;
        [JsonName("c")]
        [DefaultValue(null)]
        public List<BonusAreaData> m_listActiveBonusArea;
        [JsonName("d")]
        [DefaultValue(null)]
        public List<BonusAreaData> m_listRecentBonusArea;
        [JsonName("e")]
        [DefaultValue(null)]
        public List<AssistBattle> m_listAssistBattle;
        [JsonName("f")]
        [DefaultValue(null)]
        public List<AssistActivityData> m_listAssistActivity;
    }
    #endregion

    #region SystemSeries
    public class SystemSeriesReq : GameServerReq
    {
    }

    /// <summary>
    /// serverTime and serverTimeZone are sent as separate ints, and m_dicVersionControl maps string
    /// keys to int values.
    /// </summary>
    public class SystemSeriesRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public int serverTime;
        [JsonName("b")]
        [DefaultValue(0)]
        public int serverTimeZone;

        [JsonName("c")]
        [DefaultValue(null)]
        public Dictionary<string,int> m_dicVersionControl;
    }
    #endregion


    #region ActivationCode
    /// <summary>
    /// The request and the response both hold the code under key "a".
    /// </summary>
    public class ActivationCodeReq : GameServerReq
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string ActivationCode;
    }
    public class ActivationCodeRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string ActivationCode;
    }
    #endregion

    #region PlayerNote
    /// <summary>
    /// Sends a note string, and the response adds nothing to GameServerRes. PlayerInfo also holds a
    /// Note, under key "at".
    /// </summary>
    public class PlayerNoteReq : GameServerReq
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string Note;
    }
    public class PlayerNoteRes : GameServerRes
    {
    }
    #endregion
}
