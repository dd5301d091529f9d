using System.Collections.Generic;

/// <summary>
/// The gallery grid: ALL keeps every entry, CANBEMATERIALIZE only the entries with fragments held.
/// </summary>
public class GalleryListSelector : SelectorBase<IIIUSTRATIONS, SelectorOption>
{
	public enum GalleryFilterType
	{
		ALL,
		CANBEMATERIALIZE,
	}

	private GalleryFilterType typeFilter;

	public GalleryFilterType TypeFilter
	{
		get { return typeFilter; }
		set { typeFilter = value; Changed(true); }
	}

	protected override List<IIIUSTRATIONS> UpdateListView(List<IIIUSTRATIONS> source)
	{
		List<IIIUSTRATIONS> list = base.UpdateListView(source);
		if (typeFilter == GalleryFilterType.CANBEMATERIALIZE)
			list.RemoveAll(row => ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(row.n_ID) <= 0);
		return list;
	}
}
