/// <summary>
/// Renderer of a selector: the selector pushes its settings and the item's place in the selection
/// (SelectedIndex, -1 when not selected); a click toggles the item's selection, unless the row listens to its
/// own clicks (a UIEventListener on it) and dispatches them itself.
/// </summary>
public abstract class AbstractSelectorItemRenderer : AbstractItemRenderer
{
	public bool AllowMultiSelect { get; set; }
	public bool HideSelectTip { get; set; }
	public bool IsEnabled { get; set; } = true;
	public bool IsRemoveTarget { get; set; }
	public SelectorOption Option { get; set; }
	public int SelectedIndex { get; set; } = -1;
	public int SortType { get; set; }
	public int StrengthenAttrGold { get; set; }
	public bool useBlack { get; set; }

	public virtual void OnClick()
	{
		if (listView != null && GetComponent<UIEventListener>() == null)
			listView.DispatchItemClick(data);
	}
}
