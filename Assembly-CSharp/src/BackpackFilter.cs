using DivinaMProtocol;

/// <summary>
/// Item type filter of the backpack list: its Data is the mask (an int) of the item types it keeps.
/// </summary>
public class BackpackFilter : MenuData
{
	public BackpackFilter(string name, int typeMask) : base(name, typeMask)
	{
	}

	public bool Contains(ItemType type)
	{
		return ((int)Data & (int)type) != 0;
	}
}
