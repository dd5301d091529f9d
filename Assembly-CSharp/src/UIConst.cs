namespace BaseConst
{
    /// <summary>
    /// Text ids: the sort names are UI texts, CANT_TRADE_OUTFIT and NEED_SELECT_CARD are messages.
    /// The callers show no values; these are the project's own.
    /// </summary>
    public enum UIConst
    {
        SORT_LEVEL = 9001,
        SORT_TYPE,
        HP,
        SORT_ATTACK,
        SORT_DEFENCE,
        SORT_COST,
        SORT_GRADE,
        SORT_NO,
        ATTRIBUTE,
        CANT_TRADE_OUTFIT,
        NEED_SELECT_CARD,
    }
}
