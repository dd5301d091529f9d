/// <summary>
/// A strengthen material slot: the icon of the item ItemID, hidden while it is 0.
/// </summary>
public class CardStrengthenRenderer : BaseItemRenderer<int>
{
}
