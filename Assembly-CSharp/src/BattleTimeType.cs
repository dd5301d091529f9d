/// <summary>
/// Battle timing states: 0 to 5 alternate before and during rounds one to three, and 10 upward
/// cover other schedule states.
/// </summary>
public enum BattleTimeType : int
{
    Before_Round1 = 0,
    In_Round1 = 1,
    Before_Round2 = 2,
    In_Round2 = 3,
    Before_Round3 = 4,
    In_Round3 = 5,
    Before_NextDayRound1 = 10,
    Not_NextTime = 11,
    Not_SeasonTime = 12,
    Not_SignIn = 13,
    Not_SignIn_but_Battle = 14,
    Not_NextSeason = 15,
    Not_MatchSuccess = 16,
    In_SignUpTime = 20,
}
