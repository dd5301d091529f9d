/*
 * Shows the achievement list screen: on show it filters the static ACHIEVEMENT table through
 * ShouldBeDisplay, copies per-achievement cache values onto the rows that pass, puts claimable
 * entries first and hands the list to the list view. The filtered list is kept in
 * listDisplayerAchievement between calls and dropped on hide. Claim requests, either for one
 * achievement or for all of them through the reward button, go through AchievementModule. Their
 * callbacks remove claimed entries, add follow-up achievements whose prerequisite was just
 * claimed, re-sort, redraw and scroll back to the position saved before the request.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;

public class AchievementController : UIViewContainer
{
    public UIItemList listView;

    /// <summary>
    /// Scroll position captured just before a claim request, so the callback can return the list
    /// there after the redraw rebuilds it.
    /// </summary>
    private UnityEngine.Vector3 _previousListViewPosition;

    public DNMButton buttonAchieveReward;


    /// <summary>
    /// Unsorted working copy of the rows being shown. OnUpdateListView rebuilds it, the claim
    /// callbacks edit it in place, and OnHide sets it to null, so the callbacks depend on an
    /// earlier show having built it.
    /// </summary>
    private List<ACHIEVEMENT> listDisplayerAchievement;

    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(275);
        }
    }

    protected override void OnShow(object info)
    {
        OnUpdateListView();
        ((UnityEngine.Component)buttonAchieveReward).gameObject.SetActive(true);
    }

    protected override void OnShowLater()
    {
    }

    protected override void OnHide()
    {
        listDisplayerAchievement = null;
    }

    protected override void OnHideLater()
    {
    }

    protected override void OnReset()
    {
    }

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(((UnityEngine.Component)buttonAchieveReward).gameObject).onClick += new UIEventListener.VoidDelegate(OnAchieveReward);
    }

    public void OnUpdateListView()
    {
        listDisplayerAchievement = GetDisplayAchieveList();
        List<ACHIEVEMENT> data = SortAchieveList(listDisplayerAchievement);
        SetListView(data);
    }

    /// <summary>
    /// Stable partition: items whose status is CanGetReward go first and everything else after,
    /// each group keeping its input order. Example: [A done, B claimable, C unfinished, D
    /// claimable] gives [B, D, A, C]. A new list is returned and the input keeps its order.
    /// </summary>
    private List<ACHIEVEMENT> SortAchieveList(List<ACHIEVEMENT> list)
    {
        List<ACHIEVEMENT> claimable = new List<ACHIEVEMENT>();
        List<ACHIEVEMENT> others = new List<ACHIEVEMENT>();
        foreach (ACHIEVEMENT item in list)
        {
            if (ModuleBase<AchievementModule>.Instance.GetAchievementStatus(item) == AchievementUtility.AchievementStatus.CanGetReward)
            {
                claimable.Add(item);
            }
            else
            {
                others.Add(item);
            }
        }
        claimable.AddRange(others);
        return claimable;
    }

    private void SetListView(List<ACHIEVEMENT> list)
    {
        // When there is no list view this does nothing. Otherwise the new list becomes the data
        // source, and the view is invalidated and refreshed so its rows are redrawn from that
        // list.
        if (!((UnityEngine.Object)listView == (UnityEngine.Object)null))
        {
            listView.DataProvider = list;
            listView.Invalidate(true);
            listView.Refresh(true);
        }
    }

    /// <summary>
    /// Decides whether a table row appears, and the first check that decides returns. Null rows and
    /// n_DISPLAY of 4 or more are hidden, as are rows with an unmet prerequisite and rows already
    /// Retrieved or Locked. After that n_DISPLAY picks the rule: 1 shows only claimable rows, 2
    /// shows the row, and 3 shows it once the player has progress toward it. Any other n_DISPLAY
    /// below 4, such as 0, reaches the final false.
    /// </summary>
    private bool ShouldBeDisplay(ACHIEVEMENT data)
    {
        if (data == null)
        {
            return false;
        }
        if (data.n_DISPLAY >= 4)
        {
            return false;
        }
        if (data.n_CONDITION_TYPE == 6 || data.n_CONDITION_TYPE == 7)
        {
            // Condition types 6 and 7 stay hidden while the server's DateTime version is still 0.
            if (Singleton<GameServerService>.Instance.GetVersion(VersionType.DateTime) == 0)
            {
                return false;
            }
        }
        // A nonzero n_PREPOSITION names a prerequisite achievement. If that achievement is missing
        // this row is hidden, and otherwise it must be past Unfinished and not Locked.
        if (data.n_PREPOSITION != 0)
        {
            ACHIEVEMENT achievementData = ModuleBase<AchievementModule>.Instance.GetAchievementData(data.n_PREPOSITION);
            if (achievementData == null)
            {
                return false;
            }
            AchievementUtility.AchievementStatus achievementStatus = ModuleBase<AchievementModule>.Instance.GetAchievementStatus(achievementData);
            if (achievementStatus == AchievementUtility.AchievementStatus.Unfinished || achievementStatus == AchievementUtility.AchievementStatus.Locked)
            {
                return false;
            }
        }
        AchievementUtility.AchievementStatus achievementStatus2 = ModuleBase<AchievementModule>.Instance.GetAchievementStatus(data);
        if (achievementStatus2 == AchievementUtility.AchievementStatus.Retrieved || achievementStatus2 == AchievementUtility.AchievementStatus.Locked)
        {
            return false;
        }
        // With n_DISPLAY 1, a row that is not yet claimable falls through every later branch and
        // is hidden.
        if (data.n_DISPLAY == 1 && achievementStatus2 == AchievementUtility.AchievementStatus.CanGetReward)
        {
            return true;
        }
        if (data.n_DISPLAY == 2)
        {
            // Types 16 and 17 are tied to an activity. They show only while an activity is active
            // (ID above 0) and its ID equals n_VALUE_2.
            if (data.n_CONDITION_TYPE == 16 || data.n_CONDITION_TYPE == 17)
            {
                int activeActivityID = ModuleBase<AssistModule>.Instance.GetActiveActivityID();
                if (activeActivityID <= 0)
                {
                    return false;
                }
                if (activeActivityID != data.n_VALUE_2)
                {
                    return false;
                }
            }
            return true;
        }
        if (data.n_DISPLAY == 3)
        {
            // Each listed condition type checks its own player counter for a value above 0, and a
            // case that fails breaks out to the final false. Types 16 and 17 also repeat the
            // active-activity match.
            switch (data.n_CONDITION_TYPE)
            {
                case 3:
                    if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AccumulateLogin > 0)
                    {
                        return true;
                    }
                    break;
                case 4:
                    if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Consumption > 0)
                    {
                        return true;
                    }
                    break;
                case 5:
                    if (ModuleBase<PlayerDataModule>.Instance.Level > 0)
                    {
                        return true;
                    }
                    break;
                case 6:
                    if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InvitedNumber > 0)
                    {
                        return true;
                    }
                    break;
                case 7:
                    if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.HighestInviter > 0)
                    {
                        return true;
                    }
                    break;
                case 12:
                    if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.SurvivalWins > 0)
                    {
                        return true;
                    }
                    break;
                case 16:
                    {
                        int activeActivityID3 = ModuleBase<AssistModule>.Instance.GetActiveActivityID();
                        if (activeActivityID3 <= 0)
                        {
                            return false;
                        }
                        if (activeActivityID3 != data.n_VALUE_2)
                        {
                            return false;
                        }
                        if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationLevel > 0)
                        {
                            return true;
                        }
                        break;
                    }
                case 17:
                    {
                        int activeActivityID2 = ModuleBase<AssistModule>.Instance.GetActiveActivityID();
                        if (activeActivityID2 <= 0)
                        {
                            return false;
                        }
                        if (activeActivityID2 != data.n_VALUE_2)
                        {
                            return false;
                        }
                        if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationKilled > 0)
                        {
                            return true;
                        }
                        break;
                    }
                default:
                    // Any other type counts as started when the counter data has a key equal to
                    // n_COUNT_GROUP as a decimal string; for example, group 12 looks up "12".
                    if (ModuleBase<AchievementModule>.Instance.AchievementCounterData.ContainsKey(data.n_COUNT_GROUP.ToString()))
                    {
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    private List<ACHIEVEMENT> GetDisplayAchieveList()
    {
        List<ACHIEVEMENT> list = new List<ACHIEVEMENT>();
        DataTable table = ConstDataReader.Instance.GetTable("ACHIEVEMENT");
        foreach (ACHIEVEMENT item in table)
        {
            if (ShouldBeDisplay(item))
            {
                list.Add(item);
            }
        }
        // This pass runs after filtering, so ShouldBeDisplay saw the row values from before it.
        // The assignments write into the row objects of the shared table, because ACHIEVEMENT must
        // be a reference type for field assignment on a foreach variable to compile. Later reads
        // of the table therefore see the cached condition type and reward values.
        foreach (ACHIEVEMENT listed in list)
        {
            AchievementCacheData achievementCache = ModuleBase<AchievementModule>.Instance.GetAchievementCache(listed.n_ID);
            if (achievementCache != null)
            {
                listed.n_CONDITION_TYPE = achievementCache.m_AchievementType;
                listed.n_ITEMTYPE = achievementCache.m_RewardType;
                listed.n_QUANTITY = achievementCache.m_RewardParam1;
                listed.n_QUANTITY2 = achievementCache.m_RewardParam2;
            }
        }
        return list;
    }

    /// <summary>
    /// Claims one achievement. Item rewards (type 1) are refused while the item bag is full and
    /// card rewards (type 6) while the card box is full, each with its own message; other reward
    /// types skip both checks.
    /// </summary>
    private void RetrieveReward(ACHIEVEMENT data)
    {
        if (data == null)
        {
            return;
        }
        if (data.n_ITEMTYPE == 1)
        {
            if (ModuleBase<ItemModule>.Instance.IsFull)
            {
                DNMTools.ShowItemFullMessage();
                return;
            }
        }
        else if (data.n_ITEMTYPE == 6 && ModuleBase<CardModule>.Instance.IsFull)
        {
            DNMTools.ShowCardFullMessage();
            return;
        }
        _previousListViewPosition = listView.NowRelatePosition;
        // A false return shows UI text 848. Otherwise the outcome arrives later through
        // RetrieveRewardHandler.
        if (!ModuleBase<AchievementModule>.Instance.RetrieveAchievementReward(data, RetrieveRewardHandler, true))
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(848));
        }
    }

    private void RetrieveRewardHandler(ACHIEVEMENT data, Response_Result iResult)
    {
        if (data == null)
        {
            return;
        }
        // Only SC_ACHIEVEMENT_GET_SUCCESS updates the list; any other result leaves it unchanged
        // and shows no message here.
        if (iResult != Response_Result.SC_ACHIEVEMENT_GET_SUCCESS)
        {
            return;
        }
        // Removes the first entry with the claimed ID. The break leaves the loop right after
        // Remove, so the enumerator is never advanced over the changed list.
        foreach (ACHIEVEMENT item in listDisplayerAchievement)
        {
            if (item.n_ID == data.n_ID)
            {
                listDisplayerAchievement.Remove(item);
                break;
            }
        }
        DataTable table = ConstDataReader.Instance.GetTable("ACHIEVEMENT");
        // Follow-ups are rows whose prerequisite is the claimed ID. Each one that now passes
        // ShouldBeDisplay is appended once, and a duplicate is only logged.
        foreach (ACHIEVEMENT followUp in table)
        {
            if (followUp.n_PREPOSITION != data.n_ID)
            {
                continue;
            }
            if (ShouldBeDisplay(followUp))
            {
                if (!listDisplayerAchievement.Contains(followUp))
                {
                    listDisplayerAchievement.Add(followUp);
                }
                else
                {
                    Debug.Log("成就已存在列表內");
                }
            }
        }
        // Refreshes the reward type and quantities from the cache for every shown row; this pass
        // does not overwrite the condition type.
        foreach (ACHIEVEMENT listed in listDisplayerAchievement)
        {
            AchievementCacheData achievementCache = ModuleBase<AchievementModule>.Instance.GetAchievementCache(listed.n_ID);
            if (achievementCache != null)
            {
                listed.n_ITEMTYPE = achievementCache.m_RewardType;
                listed.n_QUANTITY = achievementCache.m_RewardParam1;
                listed.n_QUANTITY2 = achievementCache.m_RewardParam2;
            }
        }
        // Re-sorts so that newly claimable follow-ups rise to the top, then moves the view back to
        // the saved position.
        List<ACHIEVEMENT> data2 = SortAchieveList(listDisplayerAchievement);
        SetListView(data2);
        listView.MoveToPosition(_previousListViewPosition, true);
    }

    /// <summary>
    /// Claim-all button. It stops if either the item bag or the card box is full, whatever the
    /// pending rewards are. It only sends a request when GetAbletoRetrieveAchievement(true, 0)
    /// reports more than zero.
    /// </summary>
    private void OnAchieveReward(GameObject go)
    {
        if (ModuleBase<ItemModule>.Instance.IsFull)
        {
            DNMTools.ShowItemFullMessage();
            return;
        }
        if (ModuleBase<CardModule>.Instance.IsFull)
        {
            DNMTools.ShowCardFullMessage();
            return;
        }
        if (ModuleBase<AchievementModule>.Instance.GetAbletoRetrieveAchievement(true, 0) > 0)
        {
            _previousListViewPosition = listView.NowRelatePosition;
            if (!ModuleBase<AchievementModule>.Instance.RetrieveAchievementReward(RetrieveTotalRewardHandler))
            {
                DNMTools.ShowMessage(ConstDataUtil.GetUIText(848));
            }
        }
    }

    private void RetrieveTotalRewardHandler(List<int> data, Response_Result iResult)
    {
        // A null ID list or any result other than SC_ACHIEVEMENT_REWARD_SUCCESS shows the message
        // for that result code and leaves the list as it is.
        if (data == null || iResult != Response_Result.SC_ACHIEVEMENT_REWARD_SUCCESS)
        {
            DNMTools.ShowMessage((int)iResult);
            return;
        }
        // Each claimed ID removes at most one matching entry, and IDs not in the list are ignored.
        foreach (int item in data)
        {
            int achievementID = item;
            ACHIEVEMENT achievement = listDisplayerAchievement.Find((ACHIEVEMENT x) => x.n_ID == achievementID);
            if (achievement != null)
            {
                listDisplayerAchievement.Remove(achievement);
            }
        }
        DataTable table = ConstDataReader.Instance.GetTable("ACHIEVEMENT");
        // The table is scanned once per claimed ID, so claiming k achievements costs k full passes
        // to collect follow-ups.
        foreach (int claimedID in data)
        {
            foreach (ACHIEVEMENT followUp in table)
            {
                if (followUp.n_PREPOSITION != claimedID)
                {
                    continue;
                }
                if (ShouldBeDisplay(followUp))
                {
                    if (!listDisplayerAchievement.Contains(followUp))
                    {
                        listDisplayerAchievement.Add(followUp);
                    }
                    else
                    {
                        Debug.Log("成就已存在列表內");
                    }
                }
            }
        }
        foreach (ACHIEVEMENT listed in listDisplayerAchievement)
        {
            AchievementCacheData achievementCache = ModuleBase<AchievementModule>.Instance.GetAchievementCache(listed.n_ID);
            if (achievementCache != null)
            {
                listed.n_ITEMTYPE = achievementCache.m_RewardType;
                listed.n_QUANTITY = achievementCache.m_RewardParam1;
                listed.n_QUANTITY2 = achievementCache.m_RewardParam2;
            }
        }
        List<ACHIEVEMENT> data2 = SortAchieveList(listDisplayerAchievement);
        SetListView(data2);
        listView.MoveToPosition(_previousListViewPosition, true);
    }
}
