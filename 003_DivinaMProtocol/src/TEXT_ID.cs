/// <summary>
/// UI_MESSAGE text ids named in code. The code does not show their numbers; these are the ids given here.
/// </summary>
public enum TEXT_ID
{
    APPLIED_GUILD_NONE = 1401,
    APPLY_TO_GUILD = 1402,
    BE_FULL_APPLY_GUILD = 1403,
    CANCLE_APPLIED_GUILD = 1404,
    CANNT_DO_THIS = 1405,
    CANT_DO_REMAINING = 1406,
    GUILD_MEMBERS_SPACE = 1407,
    GUILD_MEMBER_TITLE = 1408,
    GULID_MEMBER_SPACE = 1409,
    NO_TEXT = 1410,
    TIPS_UNABLE_TO_OPERATE = 1411,
    UI_NAME_SEARCH_GUILD = 1412,
    UP_GUILD_MANAGER_RANK = 1413,
    YES_TEXT = 1414,
}
