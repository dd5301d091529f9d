/// <summary>
/// Outcome of an AI step.
/// </summary>
public enum AI_LINK
{
    e_None = 0, //沒有相應結果 
    e_Finish = 1,   //執行完成 
    e_Fail = 2, //執行失敗 
    e_TimeOut = 3,//執行超時 
}
