/// <summary>
/// List selector of GuildTalentItem data with SelectorOption options, adding no members of its own.
/// </summary>
public class GuildTalentItemSelector : SelectorBase<GuildTalentItem, SelectorOption>
{
}
