/// <summary>
/// Kind of AI timer.
/// </summary>
public enum AI_TIMER
{
    e_No = 0,
    e_MobRecover = 1,//靜止回復 
    e_Idle = 2, //靜止怪物 
    e_AICmd = 3,//執行指令
}
