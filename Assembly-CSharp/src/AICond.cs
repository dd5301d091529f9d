/// <summary>
/// X in these conditions is a percentage supplied with the condition.
/// </summary>
public enum AICond
{
    None = 0,
    RandX = 1,        //隨X% 發動
    MyHpLessEq = 2,   //自己HP少於X% 發動
    MyHpGreatEq = 3,  //自己HP 大於X% 發動
    TarHpLessEq = 4,  //目標HP 少於X% 發動
    TarHpGreatEq = 5, //目標HP 大於X% 發動
}
