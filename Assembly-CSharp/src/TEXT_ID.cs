/// <summary>
/// UI_MESSAGE text ids named in code. Where another caller shows the same text by number (the member count 1014, the
/// confirm and cancel buttons 522 and 523, the search title 1137) that number is used; the others are ids no caller uses.
/// </summary>
public enum TEXT_ID
{
    APPLIED_GUILD_NONE = 1415,
    APPLY_TO_GUILD = 1416,
    BE_FULL_APPLY_GUILD = 1417,
    CANCLE_APPLIED_GUILD = 1418,
    CANNT_DO_THIS = 1419,
    CANT_DO_REMAINING = 1420,
    GUILD_MEMBERS_SPACE = 1014,
    GUILD_MEMBER_TITLE = 1421,
    GULID_MEMBER_SPACE = 1014,
    NO_TEXT = 523,
    TIPS_UNABLE_TO_OPERATE = 1422,
    UI_NAME_SEARCH_GUILD = 1137,
    UP_GUILD_MANAGER_RANK = 1423,
    YES_TEXT = 522,
}
