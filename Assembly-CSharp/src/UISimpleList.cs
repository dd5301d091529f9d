using System.Collections.Generic;

/// <summary>
/// A list that hands out its renderers.
/// </summary>
public class UISimpleList : UIListBase
{
	public IEnumerable<AbstractItemRenderer> ListItemRenderers()
	{
		return itemRendererList;
	}
}
