using DivinaMProtocol;

/// <summary>
/// One equipment comparison: the item in the card's slot (From) and the one chosen (To).
/// </summary>
public class EqCheckData
{
	public int m_nItemSortType;
	public ItemType m_eItemType;
	public BackpackItem m_ItemFrom;
	public BackpackItem m_ItemTo;
}
