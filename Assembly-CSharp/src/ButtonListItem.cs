/// <summary>
/// One button of a FuncListPanel: shows its text and hands a click to the list.
/// </summary>
public class ButtonListItem : AbstractItemRenderer
{
	public UILabel buttonLabel;

	protected ButtonListParam param;

	protected override void Redraw()
	{
		param = data as ButtonListParam;
		buttonLabel.text = param != null ? param.buttonText : string.Empty;
	}

	private void OnClick()
	{
		if (listView != null)
			listView.DispatchItemClick(data);
	}
}
