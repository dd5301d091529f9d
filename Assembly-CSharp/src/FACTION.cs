/*
 * Faction bits: eNotActor 0x0E joins mob, enemy and enemyEx; eALL 0x0F adds friend.
 */
using Galnevia.Common;


public enum FACTION
{
    eNone = 0,          // 陣營未定義
    eFriend = 1,        // 友軍是小朋友(EXP與小孩相同)
    eMob = 2,        
    eEnemy = 4,
    eEnemyEx = 8, 
    eNotActor = 0x000E,   // 14不可選角
    eALL = 0x000F,        // 全部(SlgSkillShadowCalc的target選取時所需數值)
}
