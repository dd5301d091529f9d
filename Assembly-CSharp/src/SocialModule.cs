/*
 * Holds the friend list and the adventurer list, which are filled by replies registered in
 * Initialize and edited locally when friend commands succeed. Each command sends a request and
 * hands the reply's result, or nothing, to the caller's callback. MarkComradeBeUsed looks in both
 * lists to set the used flag and CurrentTeammateInfo, which ClearCurrentTeammateInfo resets. The
 * filter and sorter lists are built fresh on each call.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Friend;
using DivinaMProtocol.Player;

/// <summary>
/// Friends and the adventurers (helpers) offered for battle; friend requests,
/// the helper card shown to others, and the helper of the current battle.
/// </summary>
public class SocialModule : ModuleBase<SocialModule>
{
    private List<AdventurerInfo> friendList = new List<AdventurerInfo>();
    private List<AdventurerInfo> adventurerList = new List<AdventurerInfo>();

    /// <summary>The helper of the last battle started, when not yet a friend.</summary>
    public AdventurerInfo CurrentTeammateInfo { get; private set; }

    public override void Initialize()
    {
        // A null friend list in this reply keeps the previous list, while the FriendList reply
        // below resets to an empty one.
        RegisterCommandHandler<SocietySeriesReq>(data => friendList = ((SocietySeriesRes)data).m_FriendList ?? friendList);
        RegisterCommandHandler<FriendListReq>(data => friendList = ((FriendListRes)data).m_FriendList ?? new List<AdventurerInfo>());
        RegisterCommandHandler<AdventurerListReq>(data => adventurerList = ((AdventurerListRes)data).m_AdventurerList ?? new List<AdventurerInfo>());
    }

    public void SendFriendApply(AdventurerInfo info, Action<Response_Result> callback)
    {
        SendCommand(new BeFriendReq { m_nTargetInviteCode = info.m_nInviteCode, m_nTargetIdentify = info.m_nPlayerID }, DNMTools.Reply<BeFriendRes>(res => callback(res.iResultValue)));
    }

    public void ConfirmApply(AdventurerInfo info, Action<Response_Result> callback)
    {
        SendCommand(new ConfirmFriendApplyReq { m_nPlayerID = info.m_nPlayerID }, DNMTools.Reply<ConfirmFriendApplyRes>(res =>
        {
            // Only the success code marks the info as a friend and adds it; the callback gets the
            // result code in every case.
            if (res.iResultValue == Response_Result.success_SocialConfirmFriendApply)
            {
                info.m_bIsFriend = true;
                friendList.Add(info);
            }
            callback(res.iResultValue);
        }));
    }

    public void SetInviter(int inviteCode, Action<Response_Result> callback)
    {
        SendCommand(new SetInviterReq { m_nInviteCode = inviteCode }, DNMTools.Reply<SetInviterRes>(res => callback(res.iResultValue)));
    }

    public void DeleteFriend(long playerId, Action callback)
    {
        SendCommand(new DeleteFriendReq { m_nPlayerID = playerId }, DNMTools.Reply<DeleteFriendRes>(Response_Result.success_SocialDeleteFriend, res =>
        {
            // The local list is edited only inside the reply handler, so it changes only when that
            // handler runs; every entry with the id is removed.
            friendList.RemoveAll(x => x.m_nPlayerID == playerId);
            callback();
        }));
    }

    public void RejectApply(AdventurerInfo info, Action callback)
    {
        SendCommand(new RejectFriendApplyReq { m_nPlayerID = info.m_nPlayerID }, DNMTools.Reply<RejectFriendApplyRes>(Response_Result.success_SocialRejectFriendApply, res => callback()));
    }

    /// <summary>Makes the card the helper card other players see.</summary>
    public void SetAgentCard(long cardUid, Action callback)
    {
        SendCommand(new SetPlayerAgentReq { m_iAgentIdentify = cardUid }, DNMTools.Reply<SetPlayerAgentRes>(Response_Result.success_SetAgent, res =>
        {
            // The player's agent UID is updated only from the reply handler, not when the request
            // is sent.
            ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AgentUID = cardUid;
            callback();
        }));
    }

    /// <summary>Marks the battle's helper as used; one not yet a friend becomes the current teammate.</summary>
    public void MarkComradeBeUsed(long comradeId)
    {
        // Friends are searched first, so an id found in both lists uses the friend entry. An
        // unknown id leaves CurrentTeammateInfo as it was.
        AdventurerInfo info = friendList.Find(x => x.m_nPlayerID == comradeId) ?? adventurerList.Find(x => x.m_nPlayerID == comradeId);
        if (info == null)
            return;
        info.m_bIsUsed = true;
        // A helper who is already a friend clears the current teammate instead of setting it.
        CurrentTeammateInfo = info.m_bIsFriend ? null : info;
    }

    public void ClearCurrentTeammateInfo()
    {
        CurrentTeammateInfo = null;
    }

    /// <summary>Role filters, all roles first; Data holds the RoleType as a byte.</summary>
    public List<MenuData> ListFilterItem()
    {
        List<MenuData> list = new List<MenuData>();
        // The order is fixed here, with ALL at index 0; each label comes from the ROLE variable
        // text for that role's number.
        foreach (RoleType role in new[] { RoleType.ALL, RoleType.TANK, RoleType.MELEE, RoleType.MAGIC, RoleType.HEAL })
            list.Add(new MenuData(ConstDataUtil.GetVariableText(UIVariable.ROLE, (int)role), (byte)role));
        return list;
    }

    public List<MenuData> ListSorterItem()
    {
        List<MenuData> list = new List<MenuData>();
        // Follows the enum's declaration order, and the label is the member name itself, not a
        // translated text.
        foreach (ComradeListItem.ComradeSortType type in Enum.GetValues(typeof(ComradeListItem.ComradeSortType)))
            list.Add(new MenuData(type.ToString(), (int)type));
        return list;
    }
}
