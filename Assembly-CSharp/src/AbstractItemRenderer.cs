/// <summary>
/// Renders one item of a list: the list sets its Data, DataIndex, ListView and Selected, and a new
/// value redraws it.
/// </summary>
public abstract class AbstractItemRenderer : UIComponent, IItemRenderer
{
	protected object data;
	protected IItemList listView;
	protected bool selected;

	public virtual object Data
	{
		get { return data; }
		set
		{
			data = value;
			Invalidate(false);
		}
	}

	public int DataIndex { get; set; }

	public IItemList ListView
	{
		get { return listView; }
		set { listView = value; }
	}

	public bool Selected
	{
		get { return selected; }
		set
		{
			if (selected == value)
				return;
			selected = value;
			Invalidate(false);
		}
	}
}
