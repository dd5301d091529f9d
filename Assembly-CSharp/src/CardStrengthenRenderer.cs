/// <summary>
/// A strengthen material slot: the icon of the item ItemID, hidden while it is 0; a click goes to
/// the parent's CardStrengthenRenderer handler.
/// </summary>
public class CardStrengthenRenderer : BaseItemRenderer<int>
{
	public CardStrengthenRenderer()
	{
		this.UpwardFunctionName = "CardStrengthenRenderer";
	}
}
