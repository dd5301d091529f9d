using System;
using System.Collections.Generic;

/// <summary>
/// Menu of item functions: the backpack list and item selling; each button's command ID is the
/// ItemFuncID value, which OnButtonClick receives back.
/// </summary>
public class ItemFuncListPanel : FuncListPanel<ItemFuncListPanel.ItemFuncID>
{
	/// <summary>Declaration order drives both the button order and the index into strid.</summary>
	public enum ItemFuncID
	{
		LISTVIEW,
		SELL,
	}

	public override string Title {
		get {
			return ConstDataUtil.GetUIText(473);
		}
	}
	public override List<ButtonListParam> CreateList()
	{
		List<ButtonListParam> list = new List<ButtonListParam>();
		// The titles of the screens the buttons open, indexed by (int)ItemFuncID.
		int[] strid = { 473, 795 };
		foreach (ItemFuncID type in Enum.GetValues(typeof(ItemFuncID)))
			list.Add(new ButtonListParam() { iCommandID = (int)type, buttonText = ConstDataUtil.GetUIText(strid[(int)type]) });
		return list;
	}
	public override void OnButtonClick(ItemFuncID type)
	{
		switch (type)
		{
			case ItemFuncID.LISTVIEW:
				Singleton<UIManager>.Instance.OpenNextPage(UIName.ItemList, Shower(ItemPanelMode.COMMON));
				break;
			case ItemFuncID.SELL:
				Singleton<UIManager>.Instance.OpenNextPage(UIName.ItemSold, Shower(ItemPanelMode.SELL));
				break;
		}
	}
	/// <summary>The whole backpack, sorted as the list was last left in that mode.</summary>
	private static ItemPanelShower Shower(ItemPanelMode mode)
	{
		ItemPanelShower shower = new ItemPanelShower();
		shower.listItem = ModuleBase<ItemModule>.Instance.ItemList;
		shower.panelMode = mode;
		shower.sortType = ModuleBase<ItemModule>.Instance.GetPanelSortType(mode);
		return shower;
	}
}
