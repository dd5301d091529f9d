/// <summary>
/// -1 means the currently equipped list.
/// </summary>
public enum GuildTalentListType : int
{
    TYPE_CURRENT = -1,      //目前裝備中
    TYPE_ALL = 0,           //所有
    TYPE_PLAYER = 1,        //玩家向
    TYPE_CHARACTER = 2,     //角色向
    TYPE_PVP = 3,           //PVP
}
