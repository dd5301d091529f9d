/*
 * Declares the protocol's shared enumerations plus one small interface. Most enums are plain
 * numbered codes, while ItemType, ElementType and PLAYER_DB_COLUMN are bit flags, and the
 * requests' GetDBflag overrides OR PLAYER_DB_COLUMN values together into one long. Many enums also
 * carry alias members that reuse an existing value under another name, so two names can compare
 * equal, and Enum.ToString on such a value may return any of the matching names; compare values,
 * not names. The underlying types differ (byte, short, int, long) and must match the fields that
 * carry them.
 */
using System;

namespace DivinaMProtocol
{
    /// <summary>
    /// 成就獎勵兌換狀態
    /// </summary>
    public enum AchievementExchangeStatus : short
    {
        /// <summary>
        /// Only 0 and 1 are defined; any other short read off the wire has no name.
        /// </summary>
        UnExchanged = 0,
        Exchanged = 1,
    }

    /// <summary>
    /// 成就獎勵類型
    /// </summary>
    public enum AchievementResetType : short
    {
        /// <summary>
        /// Values run 1 to 7 and then 9, with 8 unused; DAILY and BYTIME below are aliases equal to
        /// 4 and 3, not new kinds.
        /// </summary>
        Exchanged = 1,                      // 領過獎勵馬上重置成最初狀態
        DailyResetAndExchaged = 2,          // 每日重置且領過獎勵馬上重置成最初狀態
        NoReset = 3,                        // 沒有重置且不會順移(例如活動類型的成就)
        DailyReset = 4,                     // 每日重置
        PVPSeasonReset = 5,                 // 競技場賽季重置
        AttendanceBook = 6,                 // 登入簿類型(重置前會順移)
        VIP_AttendanceBook = 7,             // VIP登入簿類型(重置前會順移)
        PurchaseDiamond = 9,                // 儲值鑽類型(重置前會順移)
        // The client's names.
        DAILY = DailyReset, BYTIME = NoReset,
    }

    /// <summary>
    /// Members are declared by theme, not by value: Activity (9) follows 12, Total_Magic_Fight
    /// (104) precedes 103, and 14 is unused. Values fall in three ranges: 1 to 19, 101 to 105, and
    /// 201 to 217.
    /// </summary>
    public enum AchievementType : short
    {
        /// <summary>
        /// 登入簿類型相關, 預計配置source:為曝光率,target:0(無意義)
        /// </summary>
        Login_Day = 1,              //用戶登入遊戲(天數)
        Login_Hour = 2,             //用戶登入遊戲(小時)
        Login_Accumulation = 3,     //用戶登入遊戲累積

        /// <summary>
        /// PlayerItemDB
        /// </summary>
        TopUp = 4,                  //用戶儲值
        Level = 5,                  //用戶達到等級

        /// <summary>
        /// PlayerInviteDB
        /// </summary>
        Invite_Number = 6,          //邀請好友邀請次數
        Invite_Highest = 7,         //利用最高級好友

        /// <summary>
        /// PlayerProgressDB
        /// </summary>
        Stage = 8,                  //主線通過 source:Progress,target:0(無意義)

        /// <summary>
        /// PVP相關
        /// </summary>
        PVP_DailyWins = 10,          //每日PVP勝場數
        Survival_TotalWins = 12,     //生存戰總勝場數

        /// <summary>
        /// 活動相關, 預計配置source:活動ID,target:登入簿成就ID
        /// </summary>
        Activity = 9,               //參加活動

        /// <summary>
        /// 尚未確認玩法
        /// </summary>
        PVP_Rank = 11,               //目前Rank(不可以升級才會觸發)
        AttendanceBook = 13,         //登入簿成就受限此次改版不做, 需進行建長期簿機制
        VIP_Attendance = 15,         //VIP簿
        CoordinationLevel = 16,      //endless stage 目前通過最高等級
        CoordinationKilled = 17,     //無盡領域使用者死亡

        GVG_DailyFights = 18,        //群組戰競技場當日挑戰次數
        GVG_DailyWins = 19,          //群組戰DailR場當日勝場次數

        Total_AP_Consumption = 101,  //累積消耗ＡＰ總量
        Total_Class_Fight = 102,     //累積物理攻擊次數
        Total_Magic_Fight = 104,    //累積魔法攻擊次數
        Total_SpecifiedClassFight = 103, //累積指定職業攻擊次數
        Total_SpecifiedMagicFight = 105, //累積指定元素攻擊次數

        Total_MainStage = 201,       //累積主線關卡
        Total_ActivityStage = 202,   //累積活動關卡
        Total_Treasure = 203,        //累積開啟寶箱
        Total_Irrigate = 204,        //累積灌溉
        Total_EliteStage = 205,      //累積菁英關卡
        Total_Compose = 206,         //累積合成
        Total_CardEnhance = 207,     //累積卡牌強化-改為依強化類型累計
        Total_Blacksmith = 208,      //累積鍛造
        Total_APRecorver = 209,      //累積回復AP
        Total_DiamondGacha = 210,    //累積鑽石扭蛋-改為依轉蛋類型累計
        Total_PurchaseDiamond = 211, //累積儲值鑽石(正式幣值)
        Total_ActivityPoint = 212,   //累積活動獎勵點數(20160621 配置複寫為: 累積公會戰成就, 無獎勵)
        Daily_Support = 213,         //每日第一次戰鬥帶入好友支援戰
        // The client's names; the two assist kinds are claimed with the activity claim request.
        VIP = VIP_Attendance,
        /// <summary>
        /// VIP above is an alias for 15; the values from 214 on continue the 2xx run after
        /// Daily_Support (213).
        /// </summary>
        ASSIST_FINISH_ACTIVITIES = 214,
        ASSIST_FREE_DRAW_COUNT = 215,
        NEWCOMER_1 = 216,
        FESTIVAL_NEWCOMER_1 = 217,
    }

    /// <summary>
    /// Neither this enum nor ActivityType below defines 0, so a field left at its default holds a
    /// value with no name.
    /// </summary>
    public enum ActivityStartType : byte
    {
        Weekly_Loop = 1,
        Fixed_Occasion = 2
    }

    public enum ActivityType : byte
    {
        Fixed = 1,
        Flexible = 2,
        Gacha = 3,
    }

    public enum BonusMapType : byte
    {
        Drop = 1,
        Gold = 2,
        AP = 3,
        EXP = 4,

        // The client's names: the normal bonuses are the ones above, the high ones are new.
        BONUS_NORMAL_DROP_ITEM = Drop,
        BONUS_NORMAL_EXP = EXP,
        /// <summary>
        /// Continues after EXP (4); no alias maps to Gold (2) or AP (3).
        /// </summary>
        BONUS_HIGH_DROP_ITEM = 5,
        BONUS_HIGH_EXP = 6,
    }
    
    /// <summary>
    /// Numbering differs from GachaCoinType and GachaBonusType: Diamond is 2 here but 1 in both of
    /// those, and GachaCoupon is 5 here but 4 in GachaCoinType, so values cannot be cast between
    /// these enums.
    /// </summary>
    public enum CoinType : int
    {
        Gold = 1,
        Diamond = 2,
        FriendPoint = 3,
        CoordinationPoint = 4,
        GachaCoupon = 5,
        // The client's names.
        CoinType_DM = Diamond,
        CoinType_FP = FriendPoint,
        CoinType_CP = CoordinationPoint,
        CoinType_GachaCoupon = GachaCoupon,
    }

    /// <summary>
    /// Starts at 0, so a default-initialized value reads as HP.
    /// </summary>
    public enum CardEnhanceType : byte
    {
        HP = 0,
        ATK = 1,
        DEF = 2,
    }

    /// <summary>
    /// Each element takes its own power-of-two bit, so several elements can be OR-ed into one value
    /// and tested with &amp;.
    /// </summary>
    public enum ElementType : int
    {
        None    = 0,
        Fire    = 1,
        Water   = 2,
        Wind    = 4,
        Earth   = 8,
        Holy    = 16,
        Dark    = 32,
        /// <summary>
        /// 6 matches the count of the six non-None elements rather than following the power-of-two
        /// pattern; as a bit pattern it equals Water | Wind.
        /// </summary>
        MAX_ELEMENT_TYPE = 6,
    }

    /// <summary>
    /// A byte, so no value can exceed 255. Values 1 to 10 come from the first block; 11, 12 and 13
    /// exist only as names in the alias groups, and ET_None adds 0. One base value can carry
    /// several names, e.g. EXCHANGETYPE_MONEY, ET_GOLD and EXCHANGE_TYPE_COIN are all 2.
    /// </summary>
    public enum ExchangeType : byte
    {
        Item = 1,
        Gold = 2,
        Friend_Point = 3,
        Action_Point = 4,
        Diamond = 5,
        Card = 6,
        Fragment = 7,
        DropTable = 8,
        Omni_Chip = 9,
        ActivityPoint = 10,
        // The guild pet module's names.
        ProtocolExchangeItem = Item, ProtocolExchangeGold = Gold, ProtocolExchangeFriend_Point = Friend_Point,
        ProtocolExchangeAction_Point = Action_Point, ProtocolExchangeDiamond = Diamond, ProtocolExchangeCard = Card,
        ProtocolExchangeGallery_Point = Fragment,
        // The guild war reward renderers' names.
        EXCHANGETYPE_ITEM = Item, EXCHANGETYPE_MONEY = Gold, EXCHANGETYPE_NORMAL = Friend_Point, EXCHANGETYPE_PERMIT = Action_Point,
        /// <summary>
        /// EXCHANGETYPE_TELEPORTSTONE (11) is the only value in this group beyond the base members.
        /// </summary>
        EXCHANGETYPE_CRYSTAL = Diamond, EXCHANGETYPE_CARD = Card, EXCHANGETYPE_TELEPORTSTONE = 11,
        // The trade, gift and drop tip screens' names (ET_None: an empty slot; Omni_Chip: the shopping festival points).
        ET_None = 0, ET_Item = Item, ET_GOLD = Gold, ET_FRIENDTRUST = Friend_Point, ET_ACTION = Action_Point, ET_CRYSTAL = Diamond,
        ET_Cards = Card, ET_CardIllust = Fragment, ET_RIGHTCOUNTER = Omni_Chip,
        Exchangeable_Item = Item, Exchangeable_Gold = Gold, Exchangeable_FriendPoint = Friend_Point, Exchangeable_ActionPoint = Action_Point,
        Exchangeable_Diamond = Diamond, Exchangeable_Card = Card, Exchangeable_Fancard = Fragment, Exchangeable_Omnichip = Omni_Chip,
        EXCHANGE_TYPE_ITEM = Item, EXCHANGE_TYPE_COIN = Gold, EXCHANGE_TYPE_ENERGY = Action_Point, EXCHANGE_TYPE_CARD = Card,
        /// <summary>
        /// 12 and 13 appear nowhere else in this enum.
        /// </summary>
        EXCHANGE_TYPE_ILLUSTRATION = Fragment, EXCHANGE_TYPE_ELEMENT = 12, EXCHANGE_TYPE_WEAPON = 13,
    }

    /// <summary>
    /// Aliases cover only Craft1 to Craft3 and Medicinal (6 to 9); the mine and fountain kinds have
    /// none.
    /// </summary>
    public enum FacilityType : short
    {
        GoldMine = 1,
        GoldMineLimit = 2,
        Fountain = 3,
        FountainLimit = 4,
        FountainRate = 5,
        Craft1 = 6,
        Craft2 = 7,
        Craft3 = 8,
        Medicinal = 9,
        // The facility screens' names.
        WORKSHOP1 = Craft1, WORKSHOP2 = Craft2, WORKSHOP3 = Craft3, EQUIPEMENT_LAB = Medicinal,
    }
    
    /// <summary>
    /// None is 0, so a default-initialized field reads as no bonus; Normal below is the same value.
    /// </summary>
    public enum GachaBonusType : int
    {
        None = 0,
        Diamond = 1,
        FriendPoint = 2,
        CoordinationPoint = 3,
        Gold = 4,
        Card = 5,
        Item = 6,
        GalleryFragment = 7,
        // The client's name of a plain draw without bonus.
        Normal = None,
    }
    
    public enum GachaCoinType : int
    {
        Diamond = 1,
        FriendPoint = 2,
        CoordinationPoint = 3,
        GachaCoupon = 4,
        // The client's names.
        FP = FriendPoint,
        CP = CoordinationPoint,
    }
    
    /// <summary>
    /// GachaType_Card equals Card (1); Item (2) has no alias.
    /// </summary>
    public enum GachaType : int
    {
        Card = 1,
        Item = 2,
        // The client's name.
        GachaType_Card = Card,
    }

    /// <summary>
    /// No member is 0, so a default field holds an unnamed value.
    /// </summary>
    public enum GuildMemberOperatorType : int
    {
        Join = 1,
        Leave = 2,
        Kicked = 3,      
        Expired = 4,
        Dismiss = 5,
    }

    public enum GuildOperatorType : int
    {
        CreateGuild = 1,
        DeleteGuild = 2,
        DeleteNoLeftMembersGuild = 3,
        DeleteExpiredGuild = 4,
    }

    /// <summary>
    /// 公會寵物餵食結果類型
    /// </summary>
    public enum GuildPetFeedResultType : int
    {
        Normal = 1,
        Good = 2,
        Great = 3,
    }

    /// <summary>
    /// Values are grouped by hundreds: 1 to 8, 101 to 108, 201 to 208, and 301 to 302.
    /// FREE_REBORN_TIMES equals 8, and GUILD_PVP_SCORE reuses CPIncrease (206), not
    /// PVPPointIncrease.
    /// </summary>
    public enum GuildSkillFunction : int
    {
        //修練場加成
        EXPIncrease             = 1,//EXP
        APRecover               = 2,//行動點數回復時間
        APRecoverIncrease       = 3,//降低AP恢復時間
        GoldIncrease            = 4,//金幣

        //卡片加成作用在修練場
        CardExpIncrease         = 5,//卡片祭祀EXP
        CardAtkUPinStage        = 6,//修練場攻擊
        CardDefUPinStage        = 7,//修練場防禦
        FreeRebornCount         = 8,//重生次數
        FREE_REBORN_TIMES       = FreeRebornCount,

        //卡片加成
        CardHpUP = 101,//HP
        CardAtkUP = 102,//攻
        CardDefUP = 103,//防
        CardHitUP = 104,
        CardCriUP = 105,
        CardCriDamageUP = 106,
        CardAnticrtHitUP = 107,
        CardDodgeUP = 108,

        //競技場加成
        PVPPointIncrease        = 201,//提升聲望
        CardAtkUPinPVP          = 202,//攻擊
        CardDefUPinPVP          = 203,//防禦
        CardHpUPinPVP           = 204,//HP
        PVPDailyReward          = 205,//PVP每日獎勵蛋(大)
        CPIncrease              = 206,//戰鬥力
        SpCostIncrease          = 207,//提升技能點
        FightTimeIncreaseinPVP  = 208,//PVP次數

        //公會寵物
        GuildPetIncrease        = 301,//寵物鼓勵
        GuildMemberNumIncrease  = 302,//公會人數
        // The guild talent module's names.
        GUILD_OTHER_PET_INCREASE = GuildPetIncrease, GUILD_MEMBER_INCREASE = GuildMemberNumIncrease, GUILD_PVP_SCORE = CPIncrease,
        /// <summary>
        /// 303 is one past the last 3xx value, not the number of declared members.
        /// </summary>
        Count                   = 303,
    }

    public enum GuildSkillOperatorType : int
    {
        AddSkill = 1,
        ResetSkill = 2,
    }

    /// <summary>
    /// 系統命令控制介面.
    /// </summary>
    public interface ICommandOwner
    {
        /// <summary>
        /// Both members take and return nothing; the interface itself enforces no pairing or order
        /// between the two calls.
        /// </summary>
        void CommandSentLock();
        void CommandReceivedUnlock();
    }
  
    /// <summary>
    /// Bit flags: each single kind takes one bit from 0 to 11, so one value can hold several kinds,
    /// tested with &amp;.
    /// </summary>
    public enum ItemType : int
    {
        NONE            = 0,
        HEAD_SLOT       = 1 << 0,
        BODY_SLOT       = 1 << 1,
        HAND_SLOT       = 1 << 2,
        FEET_SLOT       = 1 << 3,
        RING_SLOT       = 1 << 4,
        WEAPON_SLOT     = 1 << 5,
        MAIN_SKILL_SLOT = 1 << 6,
        SUB_SKILL_SLOT  = 1 << 7,
        MATERIAL        = 1 << 8,
        ENHANCE_STONE   = 1 << 9,
        GACHA_COUPON    = 1 << 10,
        GUILDPET_FEED   = 1 << 11,

        /// <summary>
        /// 4095, which sets bits 0 to 11, every single kind above.
        /// </summary>
        ALL                     = (1 << 12) - 1,
        /// <summary>
        /// 255, the eight slot bits 0 to 7; STRENGTHEN_MATERIAL adds ENHANCE_STONE (512) for 767.
        /// </summary>
        EQUIPMENT               = HEAD_SLOT | BODY_SLOT | HAND_SLOT | FEET_SLOT | RING_SLOT | WEAPON_SLOT | MAIN_SKILL_SLOT | SUB_SKILL_SLOT,
        STRENGTHEN_MATERIAL     = EQUIPMENT | ENHANCE_STONE,

        // The client's names for the slots above (CardModule's notice order names the head
        // slot Material and the hand slot Necklance).
        None = NONE, MAX = EQUIPMENT,
        /// <summary>
        /// MAX above equals EQUIPMENT (255), so it is a mask that excludes MATERIAL and the higher
        /// kinds, not the largest single value.
        /// </summary>
        Head = HEAD_SLOT, HEAD = HEAD_SLOT, Material = HEAD_SLOT,
        Body = BODY_SLOT, BODY = BODY_SLOT, Armour = BODY_SLOT,
        Hand = HAND_SLOT, HAND = HAND_SLOT, Necklance = HAND_SLOT,
        Feet = FEET_SLOT, FEET = FEET_SLOT, Boot = FEET_SLOT,
        Ring = RING_SLOT, RING = RING_SLOT,
        /// <summary>
        /// 63: bits 0 to 5, the head through weapon slots, without the two skill slots.
        /// </summary>
        ITEM_SLOT_5 = HEAD_SLOT | BODY_SLOT | HAND_SLOT | FEET_SLOT | RING_SLOT | WEAPON_SLOT,
        Weapon = WEAPON_SLOT, WEAPON = WEAPON_SLOT,
        MainSlot = MAIN_SKILL_SLOT, MAIN_SKILL_ITEM = MAIN_SKILL_SLOT, ShengQi = MAIN_SKILL_SLOT,
        SubSlot = SUB_SKILL_SLOT, SUB_SKILL_ITEM = SUB_SKILL_SLOT, Treasure = SUB_SKILL_SLOT,
        GachaCoupon = GACHA_COUPON, GUILD_PET_MEDICINE = GUILDPET_FEED,
    }
    
    public enum OmniSourceType : int
    {
        SellCard = 1,
        SellItem = 2,
    }
    
    /// <summary>
    /// Each column is one bit of a long, so a set of columns fits in one value; NONE (0) is the
    /// empty set.
    /// </summary>
    public enum PLAYER_DB_COLUMN : long
    {
        NONE =                  0,
        NAME =                  (1 << 0),
        AP =                    (1 << 1),
        AP_TIME =               (1 << 2),
        EXP =                   (1 << 3),
        FP =                    (1 << 4),
        CONSUMPTION =           (1 << 5),
        DIAMOND_IOS =           (1 << 6),

        GOLD =                  (1 << 7),
        PROGRESS =              (1 << 8),
        PROGRESS_ELITE =        (1 << 9),
        CONTINUOUS_LOGIN =      (1 << 10),
        LASTLOGIN_TIME =        (1 << 11),
        INVITE_CODE =           (1 << 12),
        EXTRA_FRIEND_SPACE =    (1 << 13),
        EXTRA_ITEM_SPACE =      (1 << 14),
        EXTRA_CARD_SPACE =      (1 << 15),
        PARTY_GROUP =           (1 << 16),
        ACCUMULATE_LOGIN =      (1 << 17),//使用者累積登入天數欄位 (參考AchievementPlayerDB)

        INVITER_ID =            (1 << 18),//邀請人ID(0 表示被邀請玩家無邀請人)
        INVITEDNUMBER =         (1 << 19),//被邀請人數
        HIGHESTINVITER =        (1 << 20),//最高等級被邀請者
        TOTAL_FREE_DIAMOND =    (1 << 21),
        SURVIVALPOINT =         (1 << 22),//生存戰積分
        SURVIVALWINS =          (1 << 23),//生存戰勝利數
        STAGETREASURE =         (1 << 24),//新手村-每日一抽

        AGENTIDENTIFY =         (1 << 25),//代理別
        COORDINATION_POINT =    (1 << 26),//無盡領域點數
        COORDINATION_LEVEL =    (1 << 27),//無盡領域目前關卡
        COORDINATION_SPIRIT =   (1 << 28),//無盡領域怨念
        COORDINATION_UPDATETIME=(1 << 29),//無盡領域怨念最後更新時間
        COORDINATION_KILLED =   (1 << 30),//無盡領域目前被怪物殺死次數
        /// <summary>
        /// From bit 31 the shift uses 1L: as an int, 1 &lt;&lt; 31 is -2147483648, which widened to
        /// long would also set bits 32 to 63.
        /// </summary>
        FEVER_POINT =           (1L << 31),//活動Fever Time點數

        ATTENDANCE_COUNT =      (1L << 32),//儲值日數
        DEAD_COUNT =            (1L << 33),//目前kill次數
        PUSH_TOKEN =            (1L << 34),//PushToken(For: ios)

        LOGIN_TOKEN =           (1L << 35),//Device登入token
        TREASURE_POINT =        (1L << 36),//點數
        TREASURE_TIME =         (1L << 37),//類別免費時間記錄
        TREASURE_ITEM =         (1L << 38),

        VIP_ATTENDANCE_COUNT =  (1L << 39),//VIP儲值次數
        FREE_DIAMOND =          (1L << 40),//免費幣(常駐)
        MONTH_CONSUMPTION =     (1L << 41),//每月消費 20150715
        DIAMOND_ANDROID =       (1L << 42),//android鑽石
        DAILY_GIVEAP =          (1L << 43),//每日好友AP
        RECEIVE_GIVEAP =        (1L << 44),//接受好友AP

        UNITY_ID =              (1L << 45),//聯合ID
        OMNI_CHIP =             (1L << 46),//歐米茄碎片
        NOTE =                  (1L << 47),//備註
        COUNTRYCODE =           (1L << 48),//國碼
        /// <summary>
        /// Bit 49 is the highest, so long.MaxValue (bits 0 to 62) includes every column.
        /// </summary>
        CHECK_515 =             (1L << 49),
    }
    
    /// <summary>
    /// A short, to match BugReportReq.QuestionType, which carries it as a raw short.
    /// </summary>
    public enum QuestionType : short
    {
        ACCOUNT_CHARGE = 1,
        GAMESYSTEM = 2,
        ACTIVITY = 3,
        GAMEPLAY = 4,
    }
}
