/// <summary>
/// VARIABLE_INTEGER ids named in code: the ones other callers read by number for the same value (GuildController's
/// top guild level 325, the leave penalty 308 of CreateGuildController and GuildController).
/// </summary>
public enum BASE_VALUE_ID
{
    GULID_MAX_LV = 325,
    GULID_PENALTYCD = 308,
}
