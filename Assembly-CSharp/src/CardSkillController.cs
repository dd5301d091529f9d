/// <summary>
/// One skill of the card detail: icon, name and level; a click on it asks the panel above for the
/// skill's tip.
/// </summary>
public class CardSkillController : UIComponent
{
	public DNMIcon Icon;
	public UILabel NameField;
	public DNMText LevelField;

	public SkillItem CurrentSkillItem { get; set; }

	protected override void Redraw()
	{
		NGUITools.SetActive(Icon.gameObject, CurrentSkillItem != null);
		NameField.text = CurrentSkillItem != null ? ConstDataUtil.GetSkillName(CurrentSkillItem.SkillID) : string.Empty;
		if (CurrentSkillItem != null)
		{
			Icon.UpdateValue(CurrentSkillItem.SkillID);
			LevelField.UpdateText(CurrentSkillItem.Level);
		}
		else
		{
			LevelField.Clean();
		}
	}

	private void OnClick()
	{
		if (CurrentSkillItem != null)
			DispatchEventUpwards(CardInfoController.ON_CARD_ICON_CLICK, CurrentSkillItem, true);
	}
}
