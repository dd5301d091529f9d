/*
 * Exercises the reward menu and the friend dialog on the logged-in client, with the stub server's
 * player state as the reference. SetAchievements makes the server's list and the client's list
 * agree for IDs 1 to 4 before each achievement test, so claims made by earlier tests do not carry
 * over. The tests then click through the real pages and wait until both sides reflect the claim,
 * the mail count or the friend action.
 */
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The reward menu on the logged-in client (achievements, mail count, attendance) and the friend
/// dialog's actions.
/// </summary>
public class RewardTests : IClassFixture<ClientFixture>
{
    readonly ClientFixture client;

    public RewardTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Screens.UI; } }

    /// <summary>
    /// Players[0] is the fixture's own player; the tests compare its server-side values with the
    /// client's Info.
    /// </summary>
    GameServer.Player Player { get { return client.Server.State.Players[0]; } }

    static PlayerInfo Info { get { return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData; } }

    /// <summary>The achievements 1 to 4 the server and the client hold: these listed, with their status.</summary>
    void SetAchievements(params AchievementInfo[] listed)
    {
        // The server loses every entry with an id up to 4, and the client dictionary, keyed by the
        // id as a string, loses 1 to 4.
        Player.Achievements.RemoveAll(a => a.m_iAchievementID <= 4);
        Player.Achievements.AddRange(listed);
        Dictionary<string, AchievementInfo> held = ModuleBase<AchievementModule>.Instance.AchievementData;
        foreach (string id in new[] { "1", "2", "3", "4" }) held.Remove(id);
        // The client gets new objects holding only the id and status, so changes to the server's
        // objects do not reach them.
        foreach (AchievementInfo a in listed) held[a.m_iAchievementID.ToString()] = new AchievementInfo { m_iAchievementID = a.m_iAchievementID, m_iStatus = a.m_iStatus };
    }

    static AchievementInfo Listed(int id, bool claimed = false)
    {
        return new AchievementInfo { m_iAchievementID = id, m_iStatus = (short)(claimed ? AchievementExchangeStatus.Exchanged : AchievementExchangeStatus.UnExchanged) };
    }

    static List<int> Shown(AchievementController list)
    {
        // Returns the ids in the list's data order, which the ordering checks depend on.
        return list.listView.DataProvider.Cast<ACHIEVEMENT>().Select(a => a.n_ID).ToList();
    }

    static void ClickRow(int id)
    {
        // Rows are found by their achievement id and then clicked by GameObject name, because
        // clicks go by path.
        AchievementListViewItem row = Program.Find("Panel - Achievement(Clone)/listView").GetComponentsInChildren<AchievementListViewItem>().First(r => r.achievement.n_ID == id);
        Program.Click("Panel - Achievement(Clone)/listView/" + row.name);
    }

    static AwardFuncListPanel AwardMenu()
    {
        // Main is opened first so the menu bar's reward button exists; the wait below also
        // requires the transition to finish before the list is used.
        Screens.Open<MainController>(UIName.Main);
        Program.Click("Panel - MenuBar/rewardBtn");
        ClientFixture.Until(() => UI.CurrentPage == UIName.AwardFuncList && !UI.FindUI(UIName.AwardFuncList).IsTransiting, 10);
        return (AwardFuncListPanel)UI.FindUI(UIName.AwardFuncList);
    }

    [Fact]
    public void ClaimingOneAddsItsRewardRemovesItsRowAndShowsTheFollowUp()
    {
        SetAchievements(Listed(1), Listed(3));
        AwardMenu();
        // Item0, the first award menu entry, is the one the wait below expects to open the
        // achievement page.
        Program.Click("Panel - AwardFuncList(Clone)/listView/Item0");
        ClientFixture.Until(() => UI.CurrentPage == UIName.Achievement && !UI.FindUI(UIName.Achievement).IsTransiting, 10);
        var list = (AchievementController)UI.FindUI(UIName.Achievement);
        // 1 and 3 are listed and 2 is not, and among ids up to 4 they come first in that order.
        Assert.Equal(new[] { 1, 3 }, Shown(list).Where(id => id <= 4).Take(2));
        Assert.DoesNotContain(2, Shown(list));

        int gold = Player.Info.Gold;
        ClickRow(1);
        // Claiming 1 must remove its row and bring in 2; the server then holds 1000 more gold, and
        // the client's gold matches it.
        ClientFixture.Until(() => !Shown(list).Contains(1) && Shown(list).Contains(2), 30);
        Assert.Equal(gold + 1000, Player.Info.Gold);
        Assert.Equal(Player.Info.Gold, Info.Gold);
    }

    [Fact]
    public void ClaimAllClaimsEveryClaimableOne()
    {
        SetAchievements(Listed(1), Listed(3));
        var list = Screens.Open<AchievementController>(UIName.Achievement);
        int gold = Player.Info.Gold, diamonds = Player.Info.FreeDiamond;
        Program.Click("Panel - Achievement(Clone)/buttonAchieveReward");
        // Claiming all clears rows 1 and 3 in one press; together their rewards come to 1000 gold
        // and 50 free diamonds on the server, which the client mirrors.
        ClientFixture.Until(() => !Shown(list).Contains(1) && !Shown(list).Contains(3), 30);
        Assert.True(Player.Achievements.Where(a => a.m_iAchievementID == 1 || a.m_iAchievementID == 3).All(a => a.m_iStatus == (short)AchievementExchangeStatus.Exchanged));
        Assert.Equal(gold + 1000, Player.Info.Gold);
        Assert.Equal(diamonds + 50, Player.Info.FreeDiamond);
        Assert.Equal(Player.Info.FreeDiamond, Info.FreeDiamond);
    }

    [Fact]
    public void WithAFullBackpackAnItemRewardShowsTheItemFullMessage()
    {
        // Achievement 1 is already claimed, so 2 is the listed one.
        SetAchievements(Listed(1, true), Listed(2));
        short space = Info.ExtraItemSpace;
        // The extra space is set so that the basic box plus the extra space equals the current
        // item count; for example, 120 items with a basic box of 100 give 20.
        Info.ExtraItemSpace = (short)(ModuleBase<ItemModule>.Instance.ItemList.Count - ConstDataUtil.GetIVariable("BASIC_ITEMBOX"));
        try
        {
            var list = Screens.Open<AchievementController>(UIName.Achievement);
            Assert.Contains(2, Shown(list));
            ClickRow(2);
            Assert.True(Screens.Message(ConstDataUtil.GetMessage((int)Response_Result.err_Battle_ItemCapacityFull)));
            // No request is running after the message, and row 2 stays listed.
            Assert.False(Singleton<GameServerService>.Instance.IsRunning);
            Assert.Contains(2, Shown(list));
        }
        finally
        {
            // The original extra space is restored even if an assertion fails.
            Info.ExtraItemSpace = space;
        }
    }

    [Fact]
    public void TheAwardMenuShowsTheMailCountAndOpensTheAttendanceBook()
    {
        // The new mail's id is one past the current count, which keeps it distinct from the ids
        // already present.
        Player.Mails.Add(new MailInfo { m_mailID = Player.Mails.Count + 1 });
        AwardMenu();
        ClientFixture.Until(() => ModuleBase<MailModule>.Instance.NotifyCount == Player.Mails.Count, 30);
        // The menu is opened again once the client's count matches, and the third entry's badge
        // must then show that count.
        AwardMenu();
        Assert.Equal(Player.Mails.Count.ToString(), Program.Find("Panel - AwardFuncList(Clone)/listView/Item2/notifyMark/countLabel").GetComponent<UILabel>().text);

        Program.Click("Panel - AwardFuncList(Clone)/listView/Item1");
        ClientFixture.Until(() => UI.FindUI(UIName.AttendanceBook).IsOpened, 10);
    }

    /// <summary>Opens the friend dialog for the adventurer from the page and clicks one of its buttons.</summary>
    static void Brief(UIName from, AdventurerInfo info, string button)
    {
        // The source page is opened before the dialog, because the request confirm sends depends
        // on the page the dialog came from.
        Screens.Open<UIView>(from);
        UI.OpenNextPage(UIName.Social_ComradeBrief, info);
        ClientFixture.Until(() => UI.FindUI(UIName.Social_ComradeBrief).IsOpened, 10);
        Program.Click("Panel - Social_ComradeBrief(Clone)/" + button);
    }

    [Fact]
    public void TheFriendDialogSendsTheRequestOfThePageItCameFrom()
    {
        GameServer.Player other = client.Server.State.Players.First(p => p.Account == "player2");
        var stranger = new AdventurerInfo { m_nPlayerID = 10002, m_nInviteCode = 10002 };
        // From search, confirm sends a request that appears in player2's applies under this
        // player's invite code.
        Brief(UIName.Social_Search, stranger, "btnConfirm");
        ClientFixture.Until(() => other.FriendApplies.Exists(a => a.m_nPlayerID == Player.Info.InviteCode), 30);

        Player.FriendApplies.Add(new AdventurerInfo { m_nPlayerID = 10005, m_nInviteCode = 10005 });
        // From the invite list, confirm on 10004 makes it a friend, and cancel on 10005 clears the
        // apply added just above.
        Brief(UIName.Social_InviteList, new AdventurerInfo { m_nPlayerID = 10004 }, "btnConfirm");
        ClientFixture.Until(() => Player.Friends.Exists(f => f.m_nPlayerID == 10004), 30);
        Brief(UIName.Social_InviteList, new AdventurerInfo { m_nPlayerID = 10005 }, "btnCancel");
        ClientFixture.Until(() => Player.FriendApplies.Count == 0, 30);

        // From the friend list, confirm on 10003 removes that friend.
        Brief(UIName.Social_FriendList, new AdventurerInfo { m_nPlayerID = 10003 }, "btnConfirm");
        ClientFixture.Until(() => !Player.Friends.Exists(f => f.m_nPlayerID == 10003), 30);

        // From the invite-code page, confirm on the same stranger sets this player's inviter to
        // 10002 and raises player2's invited count to 1.
        Brief(UIName.Social_InviteCode, stranger, "btnConfirm");
        ClientFixture.Until(() => Info.InviterID == 10002 && other.Info.InvitedNumber == 1, 30);
    }
}
