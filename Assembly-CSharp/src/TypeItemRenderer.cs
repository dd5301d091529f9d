/*
 * Shows a MenuData name and makes the list select this data on click. Its button is disabled while
 * selected, so the chosen entry can't be clicked again.
 */
using UnityEngine;


public class TypeItemRenderer : AbstractItemRenderer
{
	public UILabel NameField;

	private UIButton button;
	
	private void OnClick()
	{
		listView.SelectedItem = data;
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		
		button = GetComponent<UIButton>();
	}
	
	protected override void Redraw()
	{
		MenuData item = data as MenuData;
		if (item != null)
		{
			NameField.text = item.Name;
		}

		button.isEnabled = !selected;
	}
}
