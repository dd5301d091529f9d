/// <summary>
/// VARIABLE_INTEGER ids named in code (their numbers are given here).
/// </summary>
public enum BASE_VALUE_ID
{
    GULID_MAX_LV = 401,
    GULID_PENALTYCD = 402,
}
