/// <summary>
/// A row of the region picker: the region's name; a click hands the region to the list.
/// </summary>
public class RegionItemRenderer : AbstractItemRenderer
{
	public UILabel labelRegionName;

	protected override void Redraw()
	{
		RegionSetting region = data as RegionSetting;
		labelRegionName.text = region != null ? region.Name : string.Empty;
	}

	private void OnClick()
	{
		listView.DispatchItemClick(data);
	}
}
