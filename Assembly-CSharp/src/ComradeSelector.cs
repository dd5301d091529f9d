/*
 * Filters the adventurer list by the role bits of each leader card and sorts it high to low by
 * leader attack or player level. On redraw it pushes the list type and sort type onto each item
 * renderer.
 */
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;

/// <summary>
/// The adventurer list: keeps the adventurers whose leader card has a role of RoleFilter, sorts them
/// high to low by SortType (a ComradeListItem.ComradeSortType) and shows them as ListType.
/// </summary>
public class ComradeSelector : SelectorBase<AdventurerInfo, SelectorOption>
{
	private RoleType roleFilter = RoleType.ALL;
	private ComradeListItem.ComradeListType listType;

	public RoleType RoleFilter
	{
		get { return roleFilter; }
		set { roleFilter = value; Changed(true); }
	}

	public ComradeListItem.ComradeListType ListType
	{
		get { return listType; }
		set { listType = value; Changed(false); }
	}

	protected override List<AdventurerInfo> UpdateListView(List<AdventurerInfo> source)
	{
		List<AdventurerInfo> list = base.UpdateListView(source);
		// A zero filter skips filtering. Otherwise an adventurer stays only when its leader's role
		// shares at least one bit with the filter.
		if (roleFilter != 0)
			list.RemoveAll(info => (CardItem.CreateCardItem(info.m_leaderCardInfo).Role & roleFilter) == 0);
		return list;
	}

	/// <summary>
	/// Comparing b with a puts the highest value first, so levels 5, 20 and 12 become 20, 12, 5.
	/// </summary>
	protected override void SortList()
	{
		(dataProvider as List<AdventurerInfo>).Sort((a, b) => SortValue(b).CompareTo(SortValue(a)));
	}

	private int SortValue(AdventurerInfo info)
	{
		// sortType comes from the base class and is read here as a ComradeSortType.
		if ((ComradeListItem.ComradeSortType)sortType == ComradeListItem.ComradeSortType.ATTACK)
			return CardItem.CreateCardItem(info.m_leaderCardInfo).Attack;
		return info.m_nPlayerLevel;
	}

	protected override void Redraw()
	{
		base.Redraw();
		foreach (AbstractItemRenderer item in itemRendererList)
		{
			ComradeListItem comrade = item as ComradeListItem;
			if (comrade != null)
			{
				comrade.ListType = listType;
				comrade.SortType = (ComradeListItem.ComradeSortType)sortType;
			}
		}
	}
}
