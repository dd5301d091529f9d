/*
 * Keeps the source list apart from the shown one: setting the source, option, sort type, remove
 * target or exclude list marks it dirty, and the next DataProvider read or Redraw rebuilds it
 * through UpdateListView, then SortList. Redraw hands the selection, options and sort type to each
 * selector item renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list that filters and sorts its source (UpdateListView, SortList) and holds a selection: one
/// item, or up to MaxSelectedNum items with AllowMultiSelect. A click on an item toggles it.
/// </summary>
public class SelectorBase<TData, TOption> : UIItemList where TOption : SelectorOption
{
	protected List<TData> sourceDataProvider;
	protected bool isUpdateList;
	protected int sortType;
	protected TData removeTarget;
	protected List<TData> selectedList = new List<TData>();

	private TOption option;
	private List<TData> excludeList;

	public event Action<List<TData>> OnSelectedListChanged;

	/// <summary>
	/// Set: the source list (a new list starts with no selection). Get: the filtered and sorted list shown.
	/// </summary>
	public override IList DataProvider
	{
		get
		{
			if (isUpdateList)
				UpdateList();
			return dataProvider;
		}
		set
		{
			// Other list types leave the source null, so the rebuild then shows an empty list.
			sourceDataProvider = value as List<TData>;
			isUpdateList = true;
			base.DataProvider = value;
			// Items of the old source may no longer be listed, so their selection is dropped.
			if (selectedList.Count > 0)
				CleanSelection();
		}
	}

	public TOption Option
	{
		get { return option; }
		set { option = value; Changed(true); }
	}

	public int SortType
	{
		get { return sortType; }
		set { sortType = value; Changed(true); }
	}

	public TData RemoveTarget
	{
		get { return removeTarget; }
		set { removeTarget = value; Changed(true); }
	}

	public List<TData> ExcludeList
	{
		get { return excludeList; }
		set { excludeList = value; Changed(true); }
	}

	public bool AllowMultiSelect { get; set; }
	public bool UseSelectEffect { get; set; }
	public int MaxSelectedNum { get; set; } = 1;
	public int StrengthenAttrGold { get; set; }

	public List<TData> SelectedList
	{
		get { return selectedList; }
	}

	protected void Changed(bool updateList)
	{
		// The |= keeps a pending rebuild; Changed(false) never cancels one set earlier.
		isUpdateList |= updateList;
		Invalidate(false);
	}

	/// <summary>
	/// Single select replaces the selection; multi select adds while below MaxSelectedNum.
	/// </summary>
	public void Select(TData item)
	{
		// Null and already selected items are ignored, so none is counted twice.
		if (item == null || selectedList.Contains(item))
			return;
		if (!AllowMultiSelect)
			selectedList.Clear();
		else if (selectedList.Count >= MaxSelectedNum)
			return;
		selectedList.Add(item);
		SelectionChanged();
	}

	public void CleanSelection()
	{
		selectedList.Clear();
		SelectionChanged();
	}

	private void SelectionChanged()
	{
		Invalidate(false);
		if (OnSelectedListChanged != null)
			OnSelectedListChanged(selectedList);
	}

	public override void DispatchItemClick(object data)
	{
		if (data is TData)
		{
			// Remove succeeds only for a selected item, so a second click deselects it; otherwise
			// Select decides whether it is added.
			if (selectedList.Remove((TData)data))
				SelectionChanged();
			else
				Select((TData)data);
		}
		base.DispatchItemClick(data);
	}

	public override void Clean()
	{
		sourceDataProvider = null;
		// Unlike CleanSelection, this empties the selection without raising OnSelectedListChanged.
		isUpdateList = false;
		selectedList.Clear();
		base.Clean();
	}

	private void UpdateList()
	{
		isUpdateList = false;
		// SortList then works on the filtered copy in dataProvider, never on the source.
		dataProvider = UpdateListView(sourceDataProvider);
		SortList();
	}

	protected virtual List<TData> UpdateListView(List<TData> source)
	{
		// A copy, so sorting leaves the caller's list in its order; null gives an empty list.
		return source != null ? new List<TData>(source) : new List<TData>();
	}

	protected virtual void SortList()
	{
	}

	protected override void Redraw()
	{
		if (isUpdateList)
			UpdateList();
		base.Redraw();
		foreach (AbstractItemRenderer renderer in itemRendererList)
		{
			AbstractSelectorItemRenderer item = renderer as AbstractSelectorItemRenderer;
			if (item == null)
				continue;
			TData itemData = item.Data is TData ? (TData)item.Data : default(TData);
			// IndexOf gives the pick order, e.g. the second item picked gets 1; unselected items
			// get -1.
			item.SelectedIndex = item.Data is TData ? selectedList.IndexOf(itemData) : -1;
			item.Selected = item.SelectedIndex >= 0;
			item.AllowMultiSelect = AllowMultiSelect;
			item.HideSelectTip = !UseSelectEffect;
			item.Option = option;
			item.SortType = sortType;
			item.StrengthenAttrGold = StrengthenAttrGold;
			item.IsRemoveTarget = removeTarget != null && removeTarget.Equals(itemData);
			// Greys unselected items once a multi selection is full: with MaxSelectedNum 3 and
			// three picked, every other item is marked.
			item.useBlack = AllowMultiSelect && item.SelectedIndex < 0 && selectedList.Count >= MaxSelectedNum;
		}
	}
}
