/// <summary>The treasure chest an assist battle gives, by the player's share.</summary>
public enum AssistBattleChestRank
{
    Copper = 1,
    Silver = 2,
    Gold = 3,
}
