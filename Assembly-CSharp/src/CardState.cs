/// <summary>
/// Where a card sits: idle, sub party, main party or GVG party.
/// </summary>
public enum CardState
{
    IDLE = 0,
    SUB_PARTY = 1,
    MAIN_PARTY = 2,
    GVG_PARTY = 3
}
