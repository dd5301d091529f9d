/// <summary>
/// Values are fixed numbers and likely shared with data tables; don't renumber them.
/// </summary>
public enum AICmd
{
    None = 0,                 // 無動作
    UseOwnSkill = 1,          // 使用技能(列表)
    UseOwnSkillForSelf = 2,   // 使用技能對自己(列表)
    RandHateTarget = 3, //隨機選擇攻擊對象(仇恨值)
    RandMyFactionTarget = 4, //隨機選擇攻擊對象(包含自己陣營)
    Escape = 5, //逃跑
    Idle = 6, //待機
    ResetHateValue = 7, //清除暫時性的仇恨值，不包含固定性的-99
    CallMob = 8,            // 召喚怪
    RandHateTarPosSkill = 9, //隨機攻擊一位玩家(敵對陣營)
    NormalAtkFindNear = 10, //一般攻擊最近的存活的(敵人)
    UseOwnSkillFindNear = 11,//使用自己(技能列表)中的某技能對最近存活的對象
    GetPosToUseSkill = 12,//選擇可以打到目標的位置,並使用某技能使用
    FindRoleUseSkill = 13,//找role是否存在,是的話使用技能
    FindBossUseSkill = 14,//找boss是否存在,是的話使用技能
    RandTarDirUseSkill = 15, //隨機選一名玩家,使用某技能(ps.如何只往該名玩家方向,使用技能?)
    FocusRandTar = 16, //focus某名隨機玩家
    FocusTarFirst = 17, //focus某名目標選擇出來的玩家
    HPLessHateUseSkill = 18,//血量少於仇恨目標(技能使用)
    HPLessFriendUseSkill = 19,//血量少於友方(技能使用)
    RandHPLessUseSkill = 20,//血量少於%比率(技能使用)
    RandHPGreatUseSkill = 21,//血量大於%比率(技能使用)
    GetTarPosToUseSkill = 22,// 追踪目标
    FindRangeUseSkill = 23,// 范围搜寻怪物
    NormalAtk = 99,
    RadiusScan = 1001,
    DoFailLink = 1002,
    FirstHateTarget = 1003,
    TimeOutChange = 1004,
}
