/// <summary>
/// Count must stay last and equal the number of animations before it.
/// </summary>
public enum ActorAnimation
{
    RDY  = 0,
    RUN  = 1, //跑步
    RUN0 = 2,
    RUN1 = 3,

    ATK  = 4, //最後一次攻擊
    ATK0 = 5,
    ATK1 = 6,
    BAN  = 7, //被攻擊
    CRI  = 8, //擊倒
    DZY  = 9, //暈眩
    CST  = 10, //吟唱

    SKL0 = 11, //技能動作1
    SKL1 = 12, //技能動作2
    SKL2 = 13, //技能動作3

    WIN  = 14, //勝利

    DRA0 = 15, //劇情動作1
    DRA1 = 16, //劇情動作2
    DRA2 = 17, //劇情動作3
    DRA3 = 18, //劇情動作4

    NONE = 19,//停用Animation(如GVG撤退的人可以將其停掉Animation使其站在原地不動作)

    Count = 20, // Animation 數量(不可刪除)
}
