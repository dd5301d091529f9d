/*
 * Shows one adventurer's summary card with confirm and cancel buttons. Their labels and actions
 * depend on the page that opened this view, or on whether the battle scene is loaded. OnShow
 * records that previous page and the adventurer, and the click handlers read both to choose the
 * action: send a friend request, delete a friend, accept or reject a friend request, set an
 * inviter, or accept or reject a guild application. The result callbacks show a message and return
 * to the previous page, except in the battle scene, where BeFriendResult ends the game through the
 * AI module.
 */
using UnityEngine;
using DivinaMProtocol;
using DnmAI;
using DivinaMProtocol.Common;

public class ComradeBriefUIController : UIViewContainer
{
    public ComradeListItem refComradeListItem;
    public UIButton btnConfirm;
    public UIButton btnCancel;
    public UILabel labelTitle;
    public UILabel labelConfirm;
    public UILabel labelCancel;

    public override string Title
    {
        get
        {
            int titleId = 0;
            // Reads the UI manager's previous page at the moment Title is read; any page missing
            // from the switch leaves titleId at 0.
            switch (Singleton<UIManager>.Instance.PrevPage)
            {
                case UIName.Social_Search:
                    titleId = 104;
                    break;
                case UIName.Social_FriendList:
                    titleId = 123;
                    break;
                case UIName.Social_InviteList:
                    titleId = 148;
                    break;
                case UIName.Social_InviteCode:
                    titleId = 170;
                    break;
                case UIName.GuildApplyList:
                    titleId = 1131;
                    break;
                case UIName.MyCardDetail:
                    titleId = 104;
                    break;
            }
            return ConstDataUtil.GetUIText(titleId);
        }
    }

    protected override void Awake()
    {
        Debug.Log("Awake");
        base.Awake();

        UIEventListener.Get(btnConfirm.gameObject).onClick += OnConfirmClick;
        UIEventListener.Get(btnCancel.gameObject).onClick += OnCancelClick;
    }

    protected override void OnHideLater()
    {
    }

    protected override void OnHide()
    {
    }

    protected override void OnReset()
    {
    }

    protected override void OnShowLater()
    {
    }

    /// <summary>
    /// Last adventurer passed to OnShow; kept so that a later show with no AdventurerInfo still
    /// displays, and acts on, the same adventurer.
    /// </summary>
    private AdventurerInfo tempComradeInfo;

    /// <summary>
    /// The previous page is captured when the view is shown; the click handlers switch on this
    /// saved value rather than the live PrevPage, so the chosen action stays tied to the page that
    /// opened this view.
    /// </summary>
    private UIName prePage;

    protected override void OnShow(object info)
    {
        prePage = Singleton<UIManager>.Instance.PrevPage;
        Debug.Log("Show");

        AdventurerInfo comradeInfo = info as AdventurerInfo;
        // With no new info and nothing cached, the view keeps whatever it displayed before.
        if (comradeInfo == null && tempComradeInfo == null)
            return;
        if (comradeInfo != null)
            tempComradeInfo = comradeInfo;

        refComradeListItem.Data = tempComradeInfo;
        refComradeListItem.ListType = ComradeListItem.ComradeListType.FRIEND;
        refComradeListItem.SortType = ComradeListItem.ComradeSortType.RANK;

        // In the battle scene only the title and cancel text change; the confirm label and sprite
        // keep their current values, and confirm still sends a friend request.
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            labelTitle.text = ConstDataUtil.GetUIText(110);
            labelCancel.text = ConstDataUtil.GetUIText(160);
        }
        else
        {
            // Pages not listed here, GuildMembersList among them, leave the labels and the sprite
            // as they were.
            switch (prePage)
            {
                case UIName.Social_Search:
                case UIName.Gacha:
                case UIName.MyCardDetail:
                    labelTitle.text = ConstDataUtil.GetUIText(110);
                    labelConfirm.text = ConstDataUtil.GetUIText(158);
                    labelCancel.text = ConstDataUtil.GetUIText(160);
                    btnConfirm.normalSprite = "U_MAIN_010_BUTTON";
                    break;
                case UIName.Social_FriendList:
                    labelTitle.text = ConstDataUtil.GetUIText(142);
                    labelCancel.text = ConstDataUtil.GetUIText(160);
                    btnConfirm.normalSprite = "U_MAIN_010_BUTTON_04";
                    labelConfirm.text = ConstDataUtil.GetUIText(1119);
                    break;
                case UIName.Social_InviteList:
                    labelTitle.text = ConstDataUtil.GetUIText(153);
                    labelConfirm.text = ConstDataUtil.GetUIText(158);
                    labelCancel.text = ConstDataUtil.GetUIText(159);
                    btnConfirm.normalSprite = "U_MAIN_010_BUTTON";
                    break;
                case UIName.Social_InviteCode:
                    labelTitle.text = ConstDataUtil.GetUIText(174);
                    labelConfirm.text = ConstDataUtil.GetUIText(158);
                    labelCancel.text = ConstDataUtil.GetUIText(160);
                    btnConfirm.normalSprite = "U_MAIN_010_BUTTON";
                    break;
                case UIName.GuildApplyList:
                    labelTitle.text = ConstDataUtil.GetUIText(1031);
                    labelConfirm.text = ConstDataUtil.GetUIText(158);
                    labelCancel.text = ConstDataUtil.GetUIText(1028);
                    btnConfirm.normalSprite = "U_MAIN_010_BUTTON";
                    break;
            }
        }
    }

    private void OnConfirmClick(GameObject go)
    {
        // Covers the case where OnShow returned early without ever receiving an adventurer.
        if (tempComradeInfo == null)
            return;

        // The battle scene check comes before prePage, so in battle, confirm always sends a friend
        // request whatever page was recorded.
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            ModuleBase<SocialModule>.Instance.SendFriendApply(tempComradeInfo, BeFriendResult);
            return;
        }

        switch (prePage)
        {
            case UIName.Social_Search:
            case UIName.Gacha:
            case UIName.MyCardDetail:
                ModuleBase<SocialModule>.Instance.SendFriendApply(tempComradeInfo, BeFriendResult);
                break;
            case UIName.Social_FriendList:
                ModuleBase<SocialModule>.Instance.DeleteFriend(tempComradeInfo.m_nPlayerID, () =>
                {
                    Singleton<UIManager>.Instance.OpenPrevPage();
                });
                break;
            case UIName.Social_InviteList:
                ModuleBase<SocialModule>.Instance.ConfirmApply(tempComradeInfo, ConfirmFriendApplyResult);
                break;
            case UIName.Social_InviteCode:
                ModuleBase<SocialModule>.Instance.SetInviter(tempComradeInfo.m_nInviteCode, ConfirmSetInviter);
                break;
            case UIName.GuildApplyList:
                // The guild counts as full only when the member count equals the capacity exactly.
                // In that case the warning is shown, no examination request is sent, and this page
                // stays open.
                if (ModuleBase<GuildModule>.Instance.GuildMembersNumber == ModuleBase<GuildModule>.Instance.GuildMembersSpace)
                {
                    DNMTools.ShowMessage(ConstDataUtil.GetUIText(1065));
                    return;
                }
                else
                    ModuleBase<GuildModule>.Instance.ExamineSignUp(tempComradeInfo.m_nPlayerID);
                break;
			// Sends a friend request from the guild member list, the same as the search case.
			case UIName.GuildMembersList:

					ModuleBase<SocialModule>.Instance.SendFriendApply(tempComradeInfo, BeFriendResult);
				break;
            default:
                break;
        }
    }

    private void OnCancelClick(GameObject go)
    {
        // In battle, cancel ends the game instead of navigating.
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            Singleton<DnmAIModule>.Instance.DoGameOver();
            return;
        }

        switch (prePage)
        {
            case UIName.Social_InviteList:
                // Navigation back happens only in the completion callback, after the social module
                // reports that the rejection is done.
                ModuleBase<SocialModule>.Instance.RejectApply(tempComradeInfo, () =>
                {
                    Singleton<UIManager>.Instance.OpenPrevPage();
                });
                break;
            case UIName.GuildApplyList:
                // No callback is passed, so this handler does not navigate back after rejecting
                // the application.
                ModuleBase<GuildModule>.Instance.RejectGuildApply(tempComradeInfo.m_nPlayerID);
                break;
            default:
                Singleton<UIManager>.Instance.OpenPrevPage();
                break;
        }
    }

    private void BeFriendResult(Response_Result applyResponse)
    {
        // The result enum is shown as its integer code.
        DNMTools.ShowMessage((int)applyResponse);

        if (Application.loadedLevelName == "6Battle3DScene")
        {
            Singleton<DnmAIModule>.Instance.DoGameOver();
            return;
        }
        Singleton<UIManager>.Instance.OpenPrevPage();
    }

    private void ConfirmFriendApplyResult(Response_Result confirmApplyResponse)
    {
        DNMTools.ShowMessage((int)confirmApplyResponse);
        Singleton<UIManager>.Instance.OpenPrevPage();
    }

    private void ConfirmSetInviter(Response_Result confirmSetInviterResponse)
    {
        DNMTools.ShowMessage((int)confirmSetInviterResponse);
        Singleton<UIManager>.Instance.OpenPrevPage();
    }

    /// <summary>
    /// Opens the card detail page for the adventurer's leader card, building an agent card item
    /// from it. It does nothing in battle or when obj is not an AdventurerInfo, and it clears the
    /// UI manager's IsBlock flag before opening the page.
    /// </summary>
    private void AgentDetailInfoClick(object obj)
    {
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            return;
        }

        AdventurerInfo info = obj as AdventurerInfo;

        if (info == null)
        {
            return;
        }
        Singleton<UIManager>.Instance.IsBlock = false;
        Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, CardItem.CreateCardItem(info.m_leaderCardInfo, BaseCard.eCardType.AGENTCARD));
    }
}
