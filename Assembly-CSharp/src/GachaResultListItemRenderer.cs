/// <summary>
/// One drawn card or item of a result list: its icon and name.
/// </summary>
public class GachaResultListItemRenderer : AbstractItemRenderer
{
	public class GachaResultData
	{
		public REWARD_ICON_TYPE ItemType;
		public int ItemID;
		public int ItemTextureID;
	}

	public RewardIcon RewardIcon;
	public UILabel nameField;

	public GachaResultData ItemData
	{
		get { return data as GachaResultData; }
	}

	protected override void Redraw()
	{
		if (ItemData == null)
			return;
		RewardIcon.Show(ItemData.ItemType, ItemData.ItemID, ItemData.ItemTextureID);
		nameField.text = ItemData.ItemType == REWARD_ICON_TYPE.Card ? ConstDataUtil.GetCardName(ItemData.ItemID) : ConstDataUtil.GetItemName(ItemData.ItemID);
	}
}
