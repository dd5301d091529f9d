using DivinaMProtocol.Common;
using UnityEngine;

/// <summary>
/// One adventurer: name, level, leader card icon and the value of the sort type. A click sends
/// ComradeListItemClickEvent up, a click on the leader icon AgentDetailInfoClick.
/// </summary>
public class ComradeListItem : AbstractItemRenderer
{
	public enum ComradeListType
	{
		COMRADE,
		FRIEND,
		GUILDMEMBER,
	}

	public enum ComradeSortType
	{
		ATTACK,
		RANK,
	}

	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel infoLabel;
	public DNMIcon leaderIcon;

	private ComradeSortType sortType;

	public ComradeListType ListType { get; set; }

	public ComradeSortType SortType
	{
		get { return sortType; }
		set { sortType = value; Invalidate(false); }
	}

	protected override void Initialize()
	{
		UIEventListener.Get(leaderIcon.gameObject).onClick += go => SendMessageUpwards("AgentDetailInfoClick", data, SendMessageOptions.DontRequireReceiver);
	}

	protected override void Redraw()
	{
		AdventurerInfo info = data as AdventurerInfo;
		if (info == null)
			return;
		CardItem leader = CardItem.CreateCardItem(info.m_leaderCardInfo);
		nameLabel.text = info.m_sPlayerName;
		levelLabel.text = info.m_nPlayerLevel.ToString();
		infoLabel.text = (sortType == ComradeSortType.ATTACK ? leader.Attack : info.m_nPlayerLevel).ToString();
		leaderIcon.UpdateValue(leader);
	}

	private void OnClick()
	{
		SendMessageUpwards("ComradeListItemClickEvent", data, SendMessageOptions.DontRequireReceiver);
	}
}
