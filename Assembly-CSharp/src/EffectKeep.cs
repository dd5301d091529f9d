/// <summary>
/// 7Buff效果：
/// 0:沒有效果
/// 1:最大HP增加減少(Buff抵銷)
/// 2:攻擊力增加減少(Buff抵銷)
/// 3:防禦力增加減少(Buff抵銷)
/// 4:最大HP百分比增加減少(Buff抵銷)
/// 5:攻擊力百分比增加減少(Buff抵銷)
/// 6:防禦力百分比增加減少(Buff抵銷)
/// 7:爆擊率增加減少(Buff抵銷)
/// 8:爆擊率百分比增加減少(Buff抵銷)  
/// 9:爆擊抵抗增加減少(Buff抵銷)  
/// 10:命中率增加 
/// 11:迴避率增加
/// 12:最終傷害比率增加 
/// 13:最終受傷比率增加     
/// 14:最終受傷值增加 
/// 16:怪物輸出比率增加減少
/// 17:增加技能CD(限制技能使用次數，非時間)
/// 18:增加移動速度，使用(ChangeMoveSpeed)
/// 19:模型縮放(ChangeModelScale)
/// 20:眩暈效果(Buff抵銷)
/// 21:禁止效果(Buff抵銷)
/// 22:抵抗Debuff(將狀態指定更換，本身持續時間變更；可以將某種Debuff轉換成其他種Debuff)
/// 23:增加MISS攻擊次數
/// 24:連帶技能(本buff消失時也會啟動)
/// 25:MaxHP鎖定值
/// 26:LinkKeepEffectEnd(連動技能結束 ex.防禦陣朗索的MissAtk)
/// 27:分身(SLG功能)
/// 28:範圍(SLG功能)
/// </summary>
public enum EffectKeep
{
    /// <summary>
    /// Numbers match the list in the summary; keep gaps.
    /// </summary>
    eNone = 0,          // 未定
    eMaxHP = 1,         // 增減MAX HP  1
    eATK = 2,           // 增減Atk     2
    eDEF = 3,           // 增減Def     3
    ePerMaxHP = 4,      // 依比例增減MAX HP  4
    ePerATK = 5,        // 依比例增減Atk     5
    ePerDEF = 6,        // 依比例增減Def     6
    eCRI = 7,           // 依傷害增減爆擊傷害 7
    ePerCRI = 8,        // 依比例增減爆擊 8
    eAntiCRI = 9,       // 增減抵抗爆擊 9
    eHitRate = 10,       //增減命中 10
    eDodge = 11,       // 增減迴避 11
    ePerHurt = 12,      // 增減造成傷害比率 12               
    ePerBeHurt = 13,    // 增減承受傷害比率 13
    eDecRoleHurt = 14,  // 增減玩家輸出比率 14
    eDecCardHurt = 16,  // 增減怪物輸出比率  16
    eDecSkillHurt = 17, // 增減技能傷害比率 17
    eMoveSpeed = 18,    // 改變英雄星&SLG移動速度 18
    eScaleModel = 19,   // 放大影像 19
    eDizzy = 20,        // 眩暈 20
    eSilence = 21,      // 禁止(技能) 21
    eResist = 22,       // 抗性 22
    eMissAtkTimes = 23, // 增加Miss攻擊次數 23
    eTRIGGER_SKILL = 24,// 連帶狀態 24
    eHoldHP = 25,       // 鎖血量 
    eLinkTrgEff = 26,   // 連動技能結束 EX：陣型朗索技能
    eClone = 27,        // 技能複製(影子)
    eScope = 29,        // 影子處理

    eDropUP = 30,       // 增掉落
    eCooPointUP = 31,   // 增交友

    eActSpeed = 800,   // 改變行動條限制
    eWEAK = 999,        // 弱點傷害增減比率 999
};
