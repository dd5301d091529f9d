using DivinaMProtocol.Common;
using DivinaMProtocol.Friend;

/// <summary>
/// The helper choice before a battle (UIName.ComradeList): lists the adventurers offered as helpers; choosing one
/// puts its leader card into the battle's BattlePrepareInfo and starts the battle.
/// </summary>
public class ComradeListController : AdventurerListUIController
{
	private BattlePrepareInfo battleInfo;

	protected override void OnShow(object info)
	{
		battleInfo = info as BattlePrepareInfo;
		ModuleBase<SocialModule>.Instance.SendCommand(new AdventurerListReq(), DNMTools.Reply<AdventurerListRes>(res => comradeSelector.DataProvider = res.m_AdventurerList));
	}

	void ComradeListItemClickEvent(object obj)
	{
		AdventurerInfo info = obj as AdventurerInfo;
		if (info == null || battleInfo == null)
			return;
		battleInfo.friend = CardItem.CreateCardItem(info.m_leaderCardInfo, BaseCard.eCardType.AGENTCARD);
		battleInfo.ComradeID = info.m_nPlayerID;
		ModuleBase<BattleModule>.Instance.CurrentBattleInfo = battleInfo;
		ModuleBase<BattleModule>.Instance.SendBattleStartReqToServer();
	}
}
