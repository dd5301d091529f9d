using System;
using System.Collections.Generic;

/// <summary>
/// A page of function buttons: OnShow fills listView from CreateList, and a click on a button calls
/// OnButtonClick with the button's command id as a T.
/// </summary>
public abstract class FuncListPanel<T> : UIViewContainer
{
	public UIItemList listView;

	public abstract List<ButtonListParam> CreateList();

	public abstract void OnButtonClick(T type);

	protected override void Awake()
	{
		listView.ItemClickEvent += ItemClickHandler;
		base.Awake();
	}

	protected override void OnShow(object info)
	{
		listView.DataProvider = CreateList();
		listView.Invalidate(true);
	}

	private void ItemClickHandler(object data)
	{
		ButtonListParam param = data as ButtonListParam;
		if (param != null)
			OnButtonClick((T)Enum.ToObject(typeof(T), param.iCommandID));
	}
}
