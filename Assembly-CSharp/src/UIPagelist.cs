using System;

/// <summary>
/// A list shown one item (page) at a time; pages count from 1.
/// </summary>
public class UIPagelist : UIListBase
{
	private int currentPage = 1;

	public event Action PageChangedEvent;

	/// <summary>
	/// The index follows the page (index = page - 1), so a new pagelist on page 1 has index 0.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		selectedIndex = currentPage - 1;
	}

	public int CurrentPage
	{
		get { return currentPage; }
	}

	public void MoveToPage(int page, bool useMotion)
	{
		page = Math.Clamp(page, 1, Math.Max(1, dataProvider != null ? dataProvider.Count : 0));
		if (page == currentPage)
			return;
		currentPage = page;
		if (PageChangedEvent != null)
			PageChangedEvent();
	}
}
