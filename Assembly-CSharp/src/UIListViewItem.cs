using UnityEngine;

/// <summary>
/// A row of a UIListViewController; a click on it goes to the controller.
/// </summary>
public class UIListViewItem : MonoBehaviour
{
	internal UIListViewController controller;
	internal int index;

	private void OnClick()
	{
		if (controller != null)
			controller.DidClickItemAtIndex(this, index);
	}
}
