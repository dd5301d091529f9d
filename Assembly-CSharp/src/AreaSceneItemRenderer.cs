using UnityEngine;

/// <summary>
/// One area of UISceneList: the list opens and closes its items and shows only the selected one.
/// Hide keeps the item's own object active (the list skips inactive items) and hides its content.
/// </summary>
public class AreaSceneItemRenderer : AbstractItemRenderer
{
	public void Show()
	{
		NGUITools.SetActiveChildren(gameObject, true);
	}

	public void Hide()
	{
		NGUITools.SetActiveChildren(gameObject, false);
	}
}
