/// <summary>
/// The diamond store: the monthly purchase limit chosen by the player's age range.
/// </summary>
public class PayStoreModule : ModuleBase<PayStoreModule>
{
    /// <summary>Diamonds that may be bought per month; -1 is no limit.</summary>
    public int DiamondLimit { get; set; }

    /// <summary>True when buying addAmount more this month would pass the limit.</summary>
    public bool CheckDiamondLimit(int addAmount)
    {
        return DiamondLimit >= 0 && ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.MonthConsumption + addAmount >= DiamondLimit;
    }
}
