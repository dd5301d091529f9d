/*
 * Declares shared game enums and two small structs for targets, stages, UI screens, skills,
 * rewards and tutorials. Many enums give each member its own bit, so members can be combined with
 * | and tested with &. Others are plain sequential ids, where the exact number is what gets stored
 * or compared. In those, inserting a member in the middle renumbers every implicit member after
 * it, up to the next explicit value.
 */
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

public enum NOTIFY
{
	e_StartMachine = 1,
	e_StartJoinMob,
	e_StartBoss,
    e_GoToDie,
    e_StartBeatBack,
    e_StartJoinSupport,
	e_OnLoad,
	e_DelBuff,
};

/// <summary>
/// Each element takes one bit, so a set of elements is a sum of bits; for example, eFire|eWater is
/// 3.
/// </summary>
public enum MAGIC_AREA
{
	eFire = 1 << 0,
	eWater = 1 << 1,
	eTree = 1 << 2,
	eEarth = 1 << 3,
	eSaint = 1 << 4,
	eDark = 1 << 5,
};

/// <summary>
/// Uses the same bits as MAGIC_AREA, plus ePass = 0 for a value with no school bit set.
/// </summary>
public enum SCHOOL_FLAG
{
	ePass = 0,
	eFire = 1 << 0,
	eWater = 1 << 1,
	eTree = 1 << 2,
	eEarth = 1 << 3,
	eSaint = 1 << 4,
	eDark = 1 << 5,
}

public enum WeaponTypeEnum
{
    None = 0,
    ONE = 1 << 0,
    TWO = 1 << 1,
    STA = 1 << 2,
    MAG = 1 << 3
};

/// <summary>
/// Uses the same bit values as ROLE_TYPE, but names the empty value ePass.
/// </summary>
public enum ROLE_FLAG
{
	ePass = 0,
    eKnight  = 1 << 0,
    eFighter = 1 << 1,
    eMaster  = 1 << 2,
    ePriest  = 1 << 3,
};

public enum ROLE_TYPE
{
	eNone = 0,
	eKnight  = 1 << 0,
	eFighter = 1 << 1,
	eMaster  = 1 << 2,
	ePriest  = 1 << 3,
	/// <summary>
	/// eALL is 1+2+4+8 = 15, every role bit at once, so eALL &amp; x is nonzero for any single
	/// role.
	/// </summary>
	eALL     = (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3),
};

public struct stNormalAtkInfo
{
	public long TargetID;
	public int nAllHp;
	public int nCritical;

}

public struct TextParam
{
    public string title;
    public string content;
}

/// <summary>
/// Eight one-bit flags, bits 0 through 7, so any combination fits in 0..255.
/// </summary>
public enum ValidTargetFlag
{
	ePass = 0,
	eMyself = 1 << 0,
	eOtherSide = 1 << 1,
	eSameSide = 1 << 2,
	eAtkMe = 1 << 3,
	eMyselfTarNotMe = 1 << 4,
	eTalentPlayer = 1 << 5,
	eTalentActor = 1 << 6,
    eCauseTrgActor = 1 << 7,
};

/// <summary>
/// These are distinct ids rather than bits, even though they are written in hex.
/// </summary>
public enum TargetPoint
{
    eNone = 0x00,
    eMyself = 0x01,
    eCurTarget = 0x02,
    eGround = 0x03,
    eDirection = 0x04,
};

/// <summary>
/// These are ids, not flags: eFreeze (5) equals the bits of ePoison|eDizzy, so they must be
/// compared with ==, not &amp;.
/// </summary>
public enum STACK_TYPE
{
    ePoison = 1,
    eBlood = 2,
    eDizzy = 0x04,
    eFreeze = 0x05,
    eSilence = 0x07,
    eSlow = 0x08,
    eWeak = 0x11,
    eMissAtkTimes = 111,
    
    eResist = 312,
	eTrgDecHP = 313,
};

public enum JoinType
{
    Default = 0x00,
    Jump    = 0x01,
    Move    = 0x02,
    SkyFall = 0x03
};

/// <summary>
/// The explicit values start new blocks. HomeBar=5 skips 4, Main=100 and Territory=110 leave 109
/// unused, PVP_RankRewardList=141 skips 140, and AssistBattle_Main=170 skips 168 and 169, since VIP
/// comes to 167.
/// </summary>
public enum UIName
{
    None = 0,
    Title,

    MenuBar,
    InfoBar,
    /// <summary>
    /// Title is 1, MenuBar 2 and InfoBar 3, so 4 has no member; Loading follows as 6 and CheckBox
    /// as 7.
    /// </summary>
    HomeBar = 5,
    Loading,

    CheckBox,

    Main = 100,
    Gacha,
    SystemOption,
    ItemList,
    EquipmentDetail,
    MyEquipmentDetail,
    ItemDetail,
    CheckPopController,
    MyItemDetail,
    Territory = 110,
    CardDeail,
    MyCardDetail,
    CardList,
    CardFuncList,
    Gallery,
    GalleryDetail,
    ItemFuncList,
    EnhanceEquipment,
    CardFusion,
    WorldTree,
    ChangeLeaderSkill,
    Map,   
    SceneList,
    Drama,
    Activity,
    CardEvolve,
    Party,
    BattlePrepare,
    SurvivalStage,
    SurvivalRewardList,
    
    PVP_MainPage,
    PVP_RankingList,
    PVP_DailyRewardList,
    PVP_GradeRewardList,
    PVP_RivalList,
    
    DevelopLab, //Upgrade Map
	UpgradeFacility,
    Castle,
    Workshop,
	
	/// <summary>
	/// The members before this one end at Workshop = 139, so 140 is unused and numbering continues
	/// from 141.
	/// </summary>
	PVP_RankRewardList = 141,
    Pocket,
    PocketItemList,
	ComradeList,

	Social_MainPage,
	Social_FriendList,
	Social_InviteCode,
	Social_Search,
	Social_InviteList,
	Talent,	
	Store,
	Bulletin,
	WorkshopList,
	Social_ComradeBrief,
	AwardFuncList,
	Achievement,
    AttendanceBook,
	Exchange_SerialNumber, 
	Help,
	Setting,
	Mail,
	Mail_Content,
	Help_Sub,
	Help_Content,
	PayStore,
	StoreMessageBox,
	VIP,
	AssistBattle_Main = 170,
	AssistBattle_Help,
	AssistBattle_Found,
	AssistBattle_Battle,
	Battle_Result,
	Chemistry,
    GetItemTip,
    ItemSold,
    BootDrama,
    TutorialDrama,
    HighLevelCardOrItemWarning,
    DOWNLOAD_ALL,
	SimpleCardDetail,
	MyFragmentDetail,
	SubActivity,
	PayStorePopup,
	SetInheritance,
	InheritAccount,
	TreasureHunt,
	CardStrengthen,
	EquipmentCheck,
	EquipmentCheckList,
	Transaction,
	ChangePlayerName,
 	TransactionSuccess,
	AgeRequirement,
	TermsOfUse,
	GiveAPList,
	ActivityQuest,
	RetrieveAPList,
	GachaDetail,
	FacilityUpgradeList,
	BugReport,
	TreasureHuntTip,
	StageDropTip,
	SelectCheerCard,

    BranchList,
    BranchStage,
    BranchMessage,
    AdventureHall,
    CreateGuild,
    GuildHall,
    SearchGuild,
    GuildHallSearchGuild,
    GuildMembersList,
    GuildApplyList,
    ManageGuildMember,
    GuildPet,
    ChangePlayerNote,
    BulletinLocal,
    GuildTalent,
    GuildWar,
    GuildWarViewMain,
    GuildWarViewBattleRegion,
    GuildWarViewJoinBattle,
    GuildWarViewOpponentList,
    GuildWarViewRankList,
    GuildWarViewRewardRank,
    GuildWarViewRewardDaily,
    GuildWarViewBattleParty,
    GuildWarViewButtonList,
    GuildWarMessageBox,
    SystemChangeLanguages,
    EquipmentViewCommon,
    ItemViewCommon,
    EquipmentInfo,
    ItemInfo,
    EquipDetail,
    PropsDetail,
}

/// <summary>
/// Numbered separately from UIName: HomeBar is 3 here but 5 there, so the two cannot be cast into
/// each other.
/// </summary>
public enum UIOption
{
    Title = 0,
    MenuBar,
    InfoBar,
    HomeBar,
}

public enum SlideEntry
{
    Top = 0,
    Bottom,
    Left,
    Right,
}

public enum SlideNextProgress
{
    Start = 0,
    SlideOut,
    DataChange,
    SlideIn,
}

public enum MsgType
{
    Sell = 0,
    Enhance,
    FeedPet,
    Normal,
}

public enum MaterialType
{
	ITEM,
	CARD
};

public enum ItemPanelMode
{
	COMMON,
	EQUIPMENT_CHOICE,
	ENHANCE_BASE_CHOICE,
	ENHANCE_MATERIAL_CHOICE,
	SELL,
	GUILD_PET_FEED,
	MAX
};

/// <summary>
/// Backed by short rather than int.
/// </summary>
public enum enumCardGetStatus : short
{
	NONE = 0,
	OLD = 1,
	NEW = 2
}

public enum SkillRes
{
    None = 0,
};

public enum ProjectileType
{
    StraightLine = 0x01,
    Parabolic    = 0x02, //呀物線運動
    Static       = 0x03, //定點投擲物 EX:炸彈 
    Trail        = 0x04, //殘影 Ex:天牆
};

public enum RunMethod
{
    None   = 0x00,
    FlyUp = 0x01, //上飛(炸彈)
    RunRight = 0x02, //快跑(狂化)
};

/// <summary>
/// Holds one bit per StageType value n, placed at 1 &lt;&lt; (n-1): Normal 1 becomes 0x01, Branch 8
/// becomes 0x80, and GVG 9 becomes 0x100, which needs more than a byte.
/// </summary>
public enum StageTypeCondX
{
    eNone = 0x00,
    eNormal = 0x01,
    eElite = 0x02,
    eActivity = 0x04,
    eLiving = 0x08,
    eAssist = 0x10,
    ePVP = 0x20,
    eNewPlayer = 0x40,
    eBranch = 0x80,
    eGVG = 0x100,
};


/// <summary>
/// Two separate bits, so eUI|eMachine = 3 marks both kinds of pause at once.
/// </summary>
public enum PauseType
{
    eUI = 0x01,
    eMachine = 0x02
};


public enum PERFORMANCE_TYPE
{
    ePreviewArea = 4,
};

public enum SkillType
{
    eNormalAtk      = 0x00,
    eGeneral        = 0x01,
    eLeader         = 0x02,
    eCutIn          = 0x03,
    ePassive        = 0x04,
    eTrigger        = 0x05,
    eActorTalent    = 0x06,
    ePlayerTalent   = 0x07,
};

public enum MailSortType
{
    HAVE_REWARD,
    NEW
}

public enum StageState
{
	Lock = 0,
	Avaiable = 1,
	Clear = 2
};

public enum REWARD_ICON_TYPE
{
    None = 0,
    Item = 1,//Drop Item
    Gold = 2,
    Friend_Point = 3,
    Action_Point = 4,
    Diamond = 5,
    Card = 6,
    Exp = 7,
    PVP_Point = 8,
    Assist_Point = 9,
    GalleryFragment = 10
};

public enum VisibleMode
{
    e_TimeToHide,
    e_Infinity,
    e_Disable
};

public enum StageType
{
	Normal = 1,
	Elite = 2,
	Activity = 3,
	Living = 4,
	Assist= 5,
	PVP = 6,
	NewPlayer = 7,
    Branch = 8,
    GVG = 9
};

public enum PartyType
{
    Common = 0,
    GuildWar = 1
};

/// <summary>
/// These are codes with gaps (1, 4, 5), not bit flags.
/// </summary>
public enum TEAM
{
    eLeader = 1,
    eFriend = 4,
	eSupport = 5
};

public enum LocationType
{
    World = 0,
    Area,
    Scene
};

public enum OvalTweenState
{
	CW,
	CCW
};

public enum SuddenType
{
    None = 0,
    EventMob,
    EventTimer,
    EventBox
};

/// <summary>
/// Backed by byte and starting at 1, so default(RIVAL_STATE) is 0, which has no named member.
/// </summary>
public enum RIVAL_STATE : byte
{
    Can_Choose = 0x01,
    GvG_Ing = 0x02,
    Defeated = 0x03,
    Win = 0x4
};

namespace Galnevia.Tutorial
{
    public enum TutorialType
    {
        // 剛創角色時有一連串的教學
        Flag = 1,
        /// <summary>
        /// Numbering starts at 1, so 0 is not a valid tutorial type.
        /// </summary>
        Level = 2,
        Stage = 3,
        OpenUI = 4
    }
}
