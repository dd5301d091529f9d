/// <summary>
/// Values 5 and up are for activity notices.
/// </summary>
public enum DisplayType
{
    DisplayWhenFinished = 1,
    DisplayAtBeginning = 2,
    DisplayWhenStarting = 3,
    Hidden = 4,
    //-----活動公告特殊類型-----
    ActivityItem = 5, //道具類型
    ActivityReward = 6, //獎勵類型
    NewComeReward = 7, //新手獎勵類型
    ActivityLevel = 8, //等級活動
    DAILY = ActivityItem, // the achievement module's name; DAILY to DAILY+2 are the activity kinds
}
