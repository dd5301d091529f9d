/// <summary>
/// Selects which card list screen mode is showing, zero being the default and MAX one past the last
/// mode; CardSortType gives the sort keys.
/// </summary>
public enum CardListType
{
    
    Default = 0,                // 預設

    Select = 1,                 // 卡片選擇畫面
    Sell = 2,                   // 卡片出售畫面
    Fusion = 3,                 // 卡片合成畫面(主卡)
    Evolve = 4,                 // 卡片超進化畫面(主卡)
    Agent = 5,                  // 卡片代理人設定畫面
    ChangeSkill = 6,            // 卡片技能變更畫面
    AssignSkill = 7,            // 卡片技能配置畫面
    FusionMaterial = 8,         // 卡片合成畫面(材料卡)
    EvolveMaterial = 9,         // 卡片超進化畫面(材料卡)
    Strngthen = 10,             // 卡片強化頁面
    SelectGuildWar = 11,        // 卡片選擇畫面(GuildWar編隊)

    MAX = 12,
}

/// <summary>
/// Sort keys run 0 to 8; Count equals the number of keys and MAX is one higher.
/// </summary>
public enum CardSortType
{
    LEVEL = 0,
    TYPE = 1,
    HP = 2,
    ATTACK = 3,
    DEFENCE = 4,
    COST = 5,
    RARE = 6,
    NO = 7,
    ATTRIBUTE = 8,

    Count = 9,
    MAX = 10
}
