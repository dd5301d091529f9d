/// <summary>
/// One reward to show in the reward popup.
/// </summary>
public class GetItemTipData
{
    public REWARD_ICON_TYPE iconType;
    public int itemID;
    public int itemNumber;
}
