/*
 * Effect trigger conditions, each a distinct power of two from 1 to 128.
 */
using Galnevia.Common;


public enum EventTrigger
{
    eFromOnceEff = 1,
    eBuffOwnerDead = 2,       //(buff施放者死亡)立即性buff造成持續buff
    eHitTarget = 4,
    eBeHit = 8,
    eHitAndCri = 16,
    eBeHitAndCri = 32,
    eTargetDead = 64,
    eTarDeadFromAtk = 128,    //目標被施放出的立即性傷害擊倒
}
