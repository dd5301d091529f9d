using UnityEngine;

/// <summary>
/// A list laid out by the UIGrid on its object; its renderers can be looked up by index or item.
/// </summary>
public class UIGridList : UIListBase
{
	public UIGrid Grid
	{
		get { return Ensure<UIGrid>(); }
	}

	public int ItemRendererNum
	{
		get { return itemRendererList.Count; }
	}

	protected override void Awake()
	{
		base.Awake();
		Ensure<UIGrid>();
	}

	public AbstractItemRenderer FindItemRenderer(int index)
	{
		return index >= 0 && index < itemRendererList.Count ? itemRendererList[index] : null;
	}

	public AbstractItemRenderer FindItemRendererByData(object data)
	{
		return itemRendererList.Find(item => Equals(item.Data, data));
	}
}
