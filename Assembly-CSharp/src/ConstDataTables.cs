/// <summary>
/// 常數表類型
/// </summary>
public enum ConstDataTables
{
    // 排程表
    TABLE_LIST = 499,
    /// <summary>
    /// Numbers are table IDs and are not ordered by name; never renumber them.
    /// </summary>
    VARIABLE_INTEGER = 12,
    VARIABLE_FLOT = 13,
    FOUNTAIN_SUCCESS = 75,
    FOUNTAIN_LIMIT = 74,
    MYSTERY_FOUNTAIN = 70,//即將廢除
    MINE_LIMIT = 73,
    GOLD_MINE = 69,
    MEDICINAL = 71,//即將廢除
    WORKSHOP = 45,//即將廢除
    DEVELOPLAB = 41,
    LEADERSKILL_GROUP = 68,
    IIIUSTRATIONS = 76,//即將廢除

    //Mob
    CARD_DATA = 2,//即將廢除
    MOB_DATA = 1,
    //改為GL_CardManufactureRecipe

    ASSEMBLE = 58,
    COMPOSE_GROUP = 59,
    ITEM_DATA = 51, //改為 IPC_Items
    AI_COMBAT = 60,
    AICHANGE = 61,
    SKILL_DATA = 3, //即將廢除
    SKILL_EFFECT_DIRECT = 62, //改為GL_Buff
    SKILL_EFFECT_OVERTIME = 63, //改為GL_Buff
    SKILL_EFFECT_BUFF = 64, //改為GL_Buff
    ABILITY_TRIGGERED = 65,//改為GL_Buff
    PERFORMANCE = 5, //改為GL_Skill
    SKILL_GROUPS = 14,//改為IPC_SkillGroup
    LEVEL_DATA = 4,//即將廢除

    STRENGTHEN_MAIN = 66,// CPT_StrengthenMain
    STRENGTHEN_INFO = 67,// CPT_StrengthenDetail

    CD_TIME = 6,

    //Scene
    SCENE = 7, //Info_Scene
    MOB_JOYIN = 8, //在Info_Scene中有Stage這個欄位
    SUDDEN = 23, //GL_Sudden
    SUDDEN_GIFT = 46, // GL_Sudden_Gift
    STAGE = 9, //Info_Stage
    SCENEARIO = 22, //即將廢除
    AREA = 10, //InfoAtlas
    MAP = 11, //InfoAtlas

    DropItemTable = 31, // Mission_AssignDropItems
    ExploreDropItemTable = 32, // Explore_AssignDropEvents

    HouseModule = 42, // Build_Recipe
    ExploreModule = 43, // Explore_Development
    HarvestModule = 44, // Build_Harvest

    RAID_SCHEDULE = 47, // Area_Schedule
    CardGradeUp = 48, // Fusion_CardUpgradeTable

    SCHEDULE_ACTIVITY = 15, //指派活動連結
    BONUS_ACTIVITY = 16, //特殊活動
    OTHER_SETTING = 17,
    ACHIEVEMENT = 19, // 暫時性功能，當作特殊關卡處理 Mission_TimeCollect
    PVP = 20,
    PVP_RANK_REWARD = 34,
    PVP_SCHEDULE = 84,
    RANDOMBUFF = 21,
    VIP = 54,
    HELP = 33, // 說明功能
    MAIL = 56, // 信箱功能
    SURVIVE_GIFT = 24, //即將廢除
    DRAMA = 18, //即將廢除
    TALENT = 77, // UI_CharacterTalent
    GACHA_LIST = 79,
    GACHA = 80,
    TEACH = 82,
    TREASURE = 85, // TR_Treasure
    TRANSACTION = 86, // TR_Transaction
    GUILD_PET = 87, // SP_BasicInfo
    GUILD_PET_SKILL = 88, // SP_Skill
    SERVICESHOP = 89,
    RANK_UP = 91,
    LOADING = 92,
    SUPPORT_SKILL = 93, // SP_Skill
    GUILD_TALENT = 94, //GU_Talent
    DROP_RECOMMEND = 95, // GU_Talent
    BRANCH = 96, // GU_Talent
    GUILD_RANK_REWARD = 97,
    GUILD_BATTLIE_TIME = 98,

    //文字表
    TEXT_TABLE_LIST = 500,
    TEXT_FILTER = 525,
    DEVELOPLAB_NAME = 524,
    SKILL_TIPS = 501,       // 即將廢除
    CARD_NAME = 508,
    MOB_NAME = 502,
    SCENE_NAME = 503,
    STAGE_NAME = 504,
    SCENEARIO_NAME = 521,
    AREA_NAME = 505,//InfoAtlas
    MAP_NAME = 506,//InfoAtlas
    TIP_VARIABLE = 523,

    UI_MESSAGE = 507,
    ITEM_NAME = 509,
    ASSEMBLE_NAME = 526,

    DRAMA_TIP = 510,
    ACHIEVEMENT_TIP = 511,
    ERROR_MESSAGE = 512,
    PVP_TIP = 513,          // 文字對應表
    RANDOMBUFF_TIP = 514,   // 文字對應表
    GEM_SHOP = 515,         // 文字對應表
    VIP_TIP = 516,          // 文字對應表
    LOADING_TIP = 517,      // 文字對應表
    HELP_GROUP_TIP = 528,   // 文字對應表
    HELP_TIP = 518,        // 文字對應表
    MAIL_TIP = 519,        // 文字對應表
    SCHEDULE_ACTIVITY_NAME = 520, // 文字對應表
    TALENT_TIP = 527,       // 角色資質

    TEACH_MESSAGE = 529,    // 教學用文字對應表
    GACHA_NAME = 531,
    STRENGTHEN_NAME = 532,
    TRANSACTION_NAME = 533,
    PVP_RANK_REWARD_TIP = 535,		// 文字對應表 GuL_RankReward
    RANK_UP_TIP = 537,      // 文字對應表 GL_Sudden_Branch
    GUILD_PET_TIP = 538,
    GUILD_TALENT_TEXT = 539,
    GUILD_RANK_REWARD_TIP = 540, //GU_RankReward
}
