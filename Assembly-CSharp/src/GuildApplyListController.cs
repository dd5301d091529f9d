/*
 * Lists the guild's pending join applications in the inherited comrade selector, with a label for
 * members against capacity. OnShow reloads the list from GuildModule each time the view is shown.
 * The click handlers open either the applicant's leader card or their brief, and they ignore items
 * that are not AdventurerInfo.
 */
using DivinaMProtocol.Common;
using UnityEngine;

public class GuildApplyListController : AdventurerListUIController
{
    public UILabel labelGuildMembersSpace;
	
	public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(1131);
        }
    }
	
	protected override void Awake ()
	{
		base.Awake();
		
		// Entries use the friend list layout.
		comradeSelector.ListType = ComradeListItem.ComradeListType.FRIEND;
	}
	
	protected override void OnShow (object info)
	{
        labelGuildMembersSpace.text = ConstDataUtil.GetUIText(1014, ModuleBase<GuildModule>.Instance.GuildMembersNumber,ModuleBase<GuildModule>.Instance.GuildMembersSpace);
            
        if (ModuleBase<GuildModule>.Instance.GuildApplyList != null)
        {
            comradeSelector.DataProvider = ModuleBase<GuildModule>.Instance.GuildApplyList;
        }
        else
        {
            // A null application list clears the selector instead of leaving the previous entries.
            comradeSelector.DataProvider = null;
        }
	}
	
	void AgentDetailInfoClick(object obj)
	{
		AdventurerInfo lvInfo = obj as AdventurerInfo;
		if (lvInfo == null)
            return;
        // The detail page gets a card item built from the applicant's leader card, typed as an
        // agent card.
        Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, CardItem.CreateCardItem(lvInfo.m_leaderCardInfo
                                                                               ,BaseCard.eCardType.AGENTCARD));
	}
	
	void ComradeListItemClickEvent(object obj)
	{
		AdventurerInfo info = obj as AdventurerInfo;
        if (info == null)
            return;
		
		Singleton<UIManager>.Instance.OpenNextPage(UIName.Social_ComradeBrief, info);
	}
}
