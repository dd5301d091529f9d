/// <summary>
/// Card list options: the Check flags disable cards for a reason, the exclude flags drop cards from
/// the list, the Show flags turn on icons of the renderers.
/// </summary>
public class CardSelectorOption : SelectorOption
{
	public bool CheckLock;
	public bool CheckParty;
	public bool CheckAgent;
	public bool CheckCost;
	public bool CheckCheer;
	public bool CheckBeCheer;
	public bool isExcludeMaxLevel;
	public bool isExcludeMaxRare;
	public bool IsExcludeMainParty;
	public bool isShowAgent;
	public bool ShowLockIcon;
	public bool ShowCheerIcon;
}
