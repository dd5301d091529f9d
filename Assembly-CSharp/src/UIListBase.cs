using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list: one renderer cloned from itemRendererPrefab per item of DataProvider, laid out by the
/// list's UIGrid or UITable (or one under the other). Renderers are reused and the extra ones removed.
/// </summary>
public class UIListBase : UIComponent, IItemList
{
	protected const float ITEM_SIZE = 100f;

	public GameObject itemRendererPrefab;

	protected IList dataProvider;
	protected int selectedIndex = -1;
	protected List<AbstractItemRenderer> itemRendererList = new List<AbstractItemRenderer>();

	public event Action OnSelectionChanged;
	public event Action<object> ItemClickEvent;
	public event Action OnDataProviderChaged;

	public bool IsDragable { get; set; }

	/// <summary>
	/// Renderers whose item is null are hidden.
	/// </summary>
	public bool IsAutoHide { get; set; }

	public int Position { get; set; }

	public UIPanel Panel
	{
		get { return Ensure<UIPanel>(); }
	}

	/// <summary>
	/// A new provider clears the selection (without an event), so selecting its first item notifies.
	/// </summary>
	public virtual IList DataProvider
	{
		get { return dataProvider; }
		set
		{
			if (dataProvider != value)
				selectedIndex = -1;
			dataProvider = value;
			Invalidate(false);
			if (OnDataProviderChaged != null)
				OnDataProviderChaged();
		}
	}

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			if (selectedIndex == value)
				return;
			selectedIndex = value;
			foreach (AbstractItemRenderer item in itemRendererList)
				item.Selected = item.DataIndex == value;
			if (OnSelectionChanged != null)
				OnSelectionChanged();
		}
	}

	public object SelectedItem
	{
		get { return dataProvider != null && selectedIndex >= 0 && selectedIndex < dataProvider.Count ? dataProvider[selectedIndex] : null; }
		set { SelectedIndex = dataProvider != null ? dataProvider.IndexOf(value) : -1; }
	}

	protected override void Awake()
	{
		base.Awake();
		Ensure<UIPanel>();
	}

	protected override void Start()
	{
		HidePrefab();
		base.Start();
	}

	protected T Ensure<T>() where T : Component
	{
		T component = GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}

	public virtual void DispatchItemClick(object data)
	{
		if (ItemClickEvent != null)
			ItemClickEvent(data);
	}

	public void Refresh()
	{
		Refresh(false);
	}

	public void Refresh(bool immediately)
	{
		foreach (AbstractItemRenderer item in itemRendererList)
			item.Invalidate(immediately);
	}

	public virtual void Clean()
	{
		dataProvider = null;
		selectedIndex = -1;
		RemoveRenderers(0);
	}

	protected override void Redraw()
	{
		int count = dataProvider != null ? dataProvider.Count : 0;
		for (int i = 0; i < count; i++)
		{
			AbstractItemRenderer item = i < itemRendererList.Count ? itemRendererList[i] : CreateRenderer(i);
			if (item == null)
				break;
			item.ListView = this;
			item.DataIndex = i;
			item.Data = dataProvider[i];
			item.Selected = i == selectedIndex;
			item.gameObject.SetActive(!IsAutoHide || item.Data != null);
		}
		RemoveRenderers(count);
		Reposition();
	}

	private AbstractItemRenderer CreateRenderer(int index)
	{
		if (itemRendererPrefab == null)
			return null;
		HidePrefab();
		GameObject go = NGUITools.AddChild(gameObject, itemRendererPrefab);
		go.name = "Item" + index;
		go.SetActive(true);
		AbstractItemRenderer item = go.GetComponent<AbstractItemRenderer>();
		if (item == null)
		{
			NGUITools.Destroy(go);
			return null;
		}
		itemRendererList.Add(item);
		return item;
	}

	/// <summary>
	/// A prefab that is an object of the scene (a child of the view) stays hidden; only its clones show.
	/// </summary>
	private void HidePrefab()
	{
		if (itemRendererPrefab != null && itemRendererPrefab.transform.parent != null)
			itemRendererPrefab.SetActive(false);
	}

	private void RemoveRenderers(int from)
	{
		for (int i = itemRendererList.Count - 1; i >= from; i--)
		{
			NGUITools.Destroy(itemRendererList[i].gameObject);
			itemRendererList.RemoveAt(i);
		}
	}

	protected virtual void Reposition()
	{
		UIGrid grid = GetComponent<UIGrid>();
		UITable table = GetComponent<UITable>();
		if (grid != null)
			grid.Reposition();
		else if (table != null)
			table.Reposition();
		else
			for (int i = 0; i < itemRendererList.Count; i++)
				itemRendererList[i].transform.localPosition = new Vector3(0f, -i * ITEM_SIZE, 0f);
	}
}
