using System.Collections.Generic;
using DivinaMProtocol;

/// <summary>
/// What the item list (UIName.ItemList) is shown with: the items, filters and sort, the pick mode
/// and its conditions, and the items excluded or already chosen (by unique ID).
/// </summary>
public class ItemPanelShower
{
	public List<BackpackItem> listItem;
	public List<MenuData> listFilter;
	public ItemPanelMode panelMode;
	public ItemModule.ItemSortType sortType;
	public int LevelCondition;
	public int RoleCondition;
	public int ClickItemID;
	public ItemType ClickItemType;
	public long RemoveTarget;
	public int StrengthenAttrGold;
	public List<long> ExcludeList = new List<long>();
	public List<long> SelectedList = new List<long>();
}
