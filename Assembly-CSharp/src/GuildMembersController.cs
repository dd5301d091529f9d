/*
 * Shows the player's guild roster using the adventurer list UI. UpdateGuildMemberStatus writes the
 * member count label and gives the selector the PlayerInfo of each GuildMemberData in
 * GuildModule.GuildMembersList. Clicking another member opens the ManageGuildMember popup with
 * that member's data. ManageGuildMemberController calls UpdateGuildMemberStatus back after a rank
 * change or a removal.
 */
using UnityEngine;
using System.Collections.Generic;

using DivinaMProtocol.Common;

public class GuildMembersController : AdventurerListUIController
{
	public UILabel labelGuildMembersSpace;
	
	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText((int)TEXT_ID.GUILD_MEMBER_TITLE);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Sets the selector's list type so its items render as guild members.
		comradeSelector.ListType = ComradeListItem.ComradeListType.GUILDMEMBER;
	}
	
	protected override void OnShow(object info)
	{
		UpdateGuildMemberStatus();
	}
	
	void AgentDetailInfoClick(object obj)
	{
		AdventurerInfo info = obj as AdventurerInfo;
		if (info == null)
		{
			return;
		}
		Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, CardItem.CreateCardItem(info.m_leaderCardInfo, BaseCard.eCardType.AGENTCARD));
	}
	
	void ComradeListItemClickEvent(object obj)
	{
		AdventurerInfo info = obj as AdventurerInfo;
		if (info == null)
		{
			return;
		}
		
		// A click on the player's own entry, matched by invite code, opens nothing.
		if (info.m_nInviteCode == ModuleBase<GuildModule>.Instance.MyInviteCode)
		{
			return;
		}
		
		GuildMemberData guildMemData = ModuleBase<GuildModule>.Instance.GetGuildMemberDataFromAdventurerInfo(info);
		Singleton<UIManager>.Instance.Popup(UIName.ManageGuildMember, guildMemData, true, false, false);
	}
	
	public void UpdateGuildMemberStatus()
	{
		labelGuildMembersSpace.text = ConstDataUtil.GetUIText((int)TEXT_ID.GULID_MEMBER_SPACE, ModuleBase<GuildModule>.Instance.GuildMembersNumber, ModuleBase<GuildModule>.Instance.GuildMembersSpace);

		// With an empty roster the selector is not given a new list and keeps whatever
		// DataProvider it already had.
		if (ModuleBase<GuildModule>.Instance.GuildMembersList.Count > 0)
		{
			List<AdventurerInfo> list = new List<AdventurerInfo>();
			foreach (GuildMemberData guildMemData in ModuleBase<GuildModule>.Instance.GuildMembersList)
			{
				list.Add(guildMemData.PlayerInfo);
			}
			comradeSelector.DataProvider = list;
		}
	}
}
