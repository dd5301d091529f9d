using System;
using UnityEngine;

/// <summary>
/// A scrolling list: its scroll view and panel sit on the list's object, the panel's position is the
/// scroll position. Position is the index of the first item shown, moved one item at a time.
/// </summary>
public class UIItemList : UIListBase
{
	public bool autoFit = true;

	public event Action PositionChangedEvent;

	public UIScrollView ScrollView
	{
		get { return Ensure<UIScrollView>(); }
	}

	public Vector3 NowRelatePosition
	{
		get { return Panel.cachedTransform.localPosition; }
	}

	/// <summary>
	/// The farthest scroll position: the items' length beyond the panel's clip height.
	/// </summary>
	public Vector3 MaxPosition
	{
		get { return new Vector3(0f, Math.Max(0f, itemRendererList.Count * ITEM_SIZE - Panel.baseClipRegion.w), 0f); }
	}

	public bool IsTop
	{
		get { return Position <= 0; }
	}

	public bool IsEnd
	{
		get { return dataProvider == null || Position >= dataProvider.Count - 1; }
	}

	protected override void Awake()
	{
		base.Awake();
		Ensure<UIScrollView>();
	}

	public void MoveToPosition(Vector3 position, bool useMotion)
	{
		Panel.cachedTransform.localPosition = position;
		PositionChanged();
	}

	public void MoveToNext()
	{
		if (IsEnd)
			return;
		Position++;
		PositionChanged();
	}

	public void MoveToPrevious()
	{
		if (IsTop)
			return;
		Position--;
		PositionChanged();
	}

	private void PositionChanged()
	{
		if (PositionChangedEvent != null)
			PositionChangedEvent();
	}
}
