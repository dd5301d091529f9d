/*
 * Button row in the rewards menu that adds a count badge. The achievement row counts claimable
 * achievements in a coroutine, the mail row shows the mail module's notify count, and the
 * attendance row gets no badge.
 */
using System.Collections;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;

public class AwardListItem : ButtonListItem
{
    public NotifyMark notifyMark;

    protected override void Redraw()
    {
        base.Redraw();
        // Every redraw hides the badge first, so a row with nothing to show keeps no old count.
        HideCount();
        if (param == null)
        {
            return;
        }
        switch ((AwardFuncListPanel.AwardFuncID)param.iCommandID)
        {
            case AwardFuncListPanel.AwardFuncID.ACHIEVEMENT:
                {
                    StartCoroutine(CountAchievement());
                    break;
                }
            case AwardFuncListPanel.AwardFuncID.MAIL:
                {
                    int notifyCount = ModuleBase<MailModule>.Instance.NotifyCount;
                    if (notifyCount != 0)
                    {
                        ShowCount(notifyCount);
                    }
                    break;
                }
        }
    }

    public void HideCount()
    {
        notifyMark.Stop();
        NGUITools.SetActive(((UnityEngine.Component)notifyMark).gameObject, false);
    }

    public void ShowCount(int num)
    {
        NGUITools.SetActive(((UnityEngine.Component)notifyMark).gameObject, true);
        notifyMark.Show(num);
    }

    /// <summary>
    /// Counts claimable rows among those with n_DISPLAY below 4, updating the badge each time one
    /// is found, so the number climbs while counting runs. After every fifth row that passes the
    /// filter it waits for the end of the frame, which spreads the table scan over several frames.
    /// Null and hidden rows do not count toward that pace.
    /// </summary>
    protected IEnumerator CountAchievement()
    {
        DataTable table = ConstDataReader.Instance.GetTable("ACHIEVEMENT");
        int iRtnCount = 0;
        int AchievementCount = 0;
        foreach (ACHIEVEMENT data in table)
        {
            if (data == null)
            {
                continue;
            }
            switch (data.n_DISPLAY)
            {
                case 5:
                case 6:
                case 7:
                    continue;
            }
            if (data.n_DISPLAY >= 4)
            {
                continue;
            }
            AchievementUtility.AchievementStatus Status = ModuleBase<AchievementModule>.Instance.GetAchievementStatus(data);
            if (Status == AchievementUtility.AchievementStatus.CanGetReward)
            {
                AchievementCount++;
                if (AchievementCount > 0)
                {
                    ShowCount(AchievementCount);
                }
            }
            iRtnCount++;
            if (iRtnCount % 5 == 0)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }
        }
    }
}
