using UnityEngine;

/// <summary>
/// A table view: ReloadData asks the subclass for each row (ItemAtIndex) under listView, and a click
/// on a row comes back as DidClickItemAtIndex.
/// </summary>
public abstract class UIListViewController : MonoBehaviour, IListViewDataSource, IListViewDelegate
{
	public UITable listView;
	public GameObject listViewItemPrefab;

	public abstract int NumberOfItems();

	public abstract UIListViewItem ItemAtIndex(int index);

	public virtual UIListViewItem UpdateItemAtIndex(int index, UIListViewItem item)
	{
		return item;
	}

	public virtual void DidClickItemAtIndex(UIListViewItem listViewItem, int index)
	{
	}

	public virtual void DidSelectItemAtIndex(UIListViewItem listViewItem, int index, bool checkmarkState)
	{
	}

	public virtual void ReloadData()
	{
		ClearData();
		if (listViewItemPrefab.transform.parent != null)
			listViewItemPrefab.SetActive(false);
		for (int i = 0, count = NumberOfItems(); i < count; i++)
		{
			UIListViewItem item = ItemAtIndex(i);
			if (item == null)
				continue;
			item.controller = this;
			item.index = i;
			item.gameObject.SetActive(true);
		}
		listView.Reposition();
	}

	public void ClearData()
	{
		UIHelper.DestroyChild(listView.gameObject);
	}
}
