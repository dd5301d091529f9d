using UnityEngine;
using DivinaMProtocol;

/// <summary>
/// One side of the equipment check: the item's icon and name, and the stat the item list is
/// sorted by (its value is AttrValue); an empty slot shows the background of its item type.
/// </summary>
public class EqItemRenderer : BaseItemRenderer<ItemType>
{
	public UILabel nameLabel;
	public UILabel attrLabel;

	public int AttrValue { get; private set; }

	public void ActiveGameObj(bool active)
	{
		ShowGameObj(active);
	}

	public void ChangeBackground(ItemType type)
	{
		Type = type;
	}

	public void UpdateItem(BackpackItem item, Color color, int sortType)
	{
		ItemID = item.ItemID;
		nameLabel.text = ConstDataUtil.GetItemName(item.ItemID);
		ChangeAttr(item, color, sortType);
	}

	public void ChangeAttr(BackpackItem item, Color color, int sortType)
	{
		int value;
		attrLabel.text = ItemModule.GetSortTip(item, (ItemModule.ItemSortType)sortType);
		attrLabel.color = color;
		AttrValue = int.TryParse(attrLabel.text, out value) ? value : 0;
	}
}
