/// <summary>
/// 6技能效果和持續效果
/// 0:無任何效果;
/// 1:減少HP(物理，魔法);
/// 2:回復HP;
/// 3:連結指定技能的特定效果
/// 4:瞬間移動
/// 6:召喚怪物
/// 8:ATK
/// </summary>
public enum Effect
{
    /// <summary>
    /// Numbers have gaps; keep the existing ones.
    /// </summary>
    eNone = 0,          // 未定
    eHP_PH_DT = 1,      // 改變Attr.hp(物理攻擊)
    eRECOVER = 2,       // 改變Attr.hp(回復生命值)
    eLinkTrgEff = 3,    // 目標於持續時間內受到攻擊的效果
    eTeleport = 4,      // 瞬間移動
    eCallMob = 6,       // 召喚怪物
    eATK = 8,           // 一般攻擊
    eDecHpPer = 9,      // 減少指定HP百分比
    eAddHpPer = 10,     // 增加指定HP百分比
    eTrgDecHP = 12,     // 對目標減少指定HP百分比
    eTrgAddHP = 13,     // 對目標增加指定HP百分比
    eShareDecHP = 14,   // 共享傷害
    eShareAddHP = 15,   // 共享治療
    eDelBuffStack = 18, // 移除Buff(Debuff)
    eAddHate = 19,      // 增加仇恨值
    eClone = 27,        // 技能複製(影子)
    eScope = 29,        // 影子處理
    eSpPoint = 30,      // 交集型需求SP效果

    //傷害型技能[eHP_PH_DT+eINC_MP_RAT]
    //回血技能[eRECOVER+eINC_MP_RAT]
    //減少傷害類技能[eLinkTrgEff+eDecHpPer+eShareEffects[eShareDecHP]+(eState+eAddIdxState後續接續的技能(會在targetHp減少後執行))]
    //減少影響類技能[eLinkTrgEff+eShareEffects[eDelBuffStack]+(eState+eAddIdxState後續接續的技能)]
    //瞬間移動[eTeleport]
    //召喚怪物[eCallMob]
    //守護指定怪物[eLinkTrgEff +旗下Mob和Avatar全體eCallMob][eState+eAddIdxState後續接續的技能]
    eREVIVAL = 99,    //救援 
}
