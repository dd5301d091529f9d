/*
 * Runs stage battles end to end on the shared logged-in client while reading and editing the
 * fixture's game-server state directly, so each check can compare what the client shows with what
 * the server recorded. Each test reaches a settled lobby through InLobby, either directly or
 * inside StartBattle, before it opens a page or a battle. Most battle tests then let the automatic
 * fight run, wait for the result screen with ToResult and tap through it with Tap. The fixture and
 * its server state are shared by all these tests, so the tests that change diamonds or guild
 * skills set them back at the end; the guild test does this in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Creature;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DnmAI;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage battles on the logged-in client: the start checks, the helper list, the fight running by
/// itself to its end, the sudden event, the result screen's steps, the revivals and giving up, and
/// the friend request to the helper. Battles run at the player's fastest battle speed.
/// </summary>
public class BattleTests : IClassFixture<ClientFixture>
{
    /// <summary>
    /// Each test relies on its stage behaving as its name says (won, above the player's level,
    /// opening a branch, holding a sudden event, lost), and the assertions check that behaviour.
    /// </summary>
    const int WinStage = 501, HighStage = 502, OpeningStage = 504, SuddenStage = 506, LoseStage = 507;
    const int Stranger = 0, Friend = 1;   // the helper list's rows: Player2, then the friend Player3

    readonly ClientFixture client;

    public BattleTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    static DnmAIModule AI { get { return DnmAIModule.Instance; } }

    static PlayerInfo Player { get { return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData; } }

    /// <summary>
    /// Taken as the logged-in player's record on the server; tests compare it against the client's
    /// PlayerInfo to see that both sides agree.
    /// </summary>
    GameServer.Player ServerPlayer { get { return client.Server.State.Players[0]; } }

    /// <summary>
    /// A view that is missing counts as not shown, and so does one that exists but is inactive in
    /// the hierarchy.
    /// </summary>
    static bool Shown(UIName name)
    {
        UIView view = UI.FindUI(name, false);
        return view != null && view.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Gives false while the box is closed, and also while it is open with a different message, so
    /// a test waits for this exact code.
    /// </summary>
    static bool MessageShown(int code)
    {
        var box = (MessageBoxController)UI.FindUI(UIName.CheckBox);
        return box.IsOpened && box.MessageField.text == ConstDataUtil.GetMessage(code);
    }

    /// <summary>Clicks the object once it is there.</summary>
    static void Click(string path, float seconds = 10)
    {
        // Console output is muted only while polling for the object. The finally block restores it
        // even when Until throws on a timeout, so the click itself runs with output back on.
        System.IO.TextWriter output = Console.Out;
        Console.SetOut(System.IO.TextWriter.Null);
        try { ClientFixture.Until(() => Program.Find(path) != null, seconds); }
        finally { Console.SetOut(output); }
        Program.Click(path);
    }

    /// <summary>The lobby once its routine is done, with no popup left.</summary>
    static void InLobby()
    {
        // A test that failed mid-battle can leave the battle scene loaded, and DoGameOver is the
        // way out before the wait for the lobby.
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            AI.DoGameOver();
        }
        // The half-second pause lets a popup that opens on arrival appear before the Bulletin and
        // CheckBox closes, which would otherwise run too early to catch it.
        ClientFixture.Until(() => Application.loadedLevelName == "4Main" && UI.CurrentPage == UIName.Main && !Singleton<GameServerService>.Instance.IsRunning, 30);
        ClientFixture.Wait(0.5f);
        UI.Close(UIName.Bulletin, false);
        UI.Close(UIName.CheckBox, false);
    }

    /// <summary>
    /// The branch stage screen's way into a battle: the helper list for the stage with a copy of
    /// the party; a helper row starts the battle. Returns once the fight is on.
    /// </summary>
    void StartBattle(int stage, int helper, BattleType type = BattleType.BRANCH, bool fightOn = true)
    {
        InLobby();
        // Tops action points up to 25 without lowering a larger value: 10 becomes 25, while 40
        // stays 40.
        ServerPlayer.Info.ActionPoint = Math.Max(ServerPlayer.Info.ActionPoint, (short)25);
        PlayerPrefs.SetInt("BattleFastMultiple", 2);
        var info = new BattlePrepareInfo { party = ModuleBase<PartyModule>.Instance.SelectedParty.Clone(PartyType.Common), stage = ModuleBase<WorldModule>.Instance.FindStageByID(stage), type = type };
        UI.OpenNextPage(UIName.ComradeList, info);
        Click("comradeSelector/Item" + helper);
        // With fightOn false this returns as soon as the battle scene loads, before the fight
        // clock runs. The sudden-event test needs that, because a message box must be answered
        // first.
        ClientFixture.Until(() => Application.loadedLevelName == "6Battle3DScene" && (!fightOn || AI.m_fRunGameSec > 0f), 60);
    }

    /// <summary>
    /// The list is rebuilt from the initial creature list on each read and keeps only negative ids.
    /// It therefore holds dead enemies and enemies of waves that have not joined yet.
    /// </summary>
    static List<CCreature> Enemies { get { return AI.m_ListInitCre.Where(c => c.ID < 0).ToList(); } }

    /// <summary>Taps the result screen until done() holds.</summary>
    static void Tap(Func<bool> done)
    {
        // Each poll taps once and then waits 0.6 seconds before checking done, so there is always
        // at least one tap, even if done already holds.
        ClientFixture.Until(() =>
        {
            Program.Click("boxcolliderObject");
            ClientFixture.Wait(0.6f);
            return done();
        }, 60);
    }

    /// <summary>Runs the fight to the result screen; the result screen takes taps after its first frame.</summary>
    static void ToResult()
    {
        ClientFixture.Until(() => Shown(UIName.Battle_Result), 120);
        ClientFixture.Wait(0.5f);
    }

    [Fact]
    public void TheBranchLineListsTheSeedsBranchesAndAStageRowOpensTheHelperListOnce()
    {
        InLobby();
        Click("BranchLine");
        // Waiting for the first row as well as the page keeps the comparison below from reading a
        // grid that is not yet filled.
        ClientFixture.Until(() => UI.CurrentPage == UIName.BranchList && Program.Find("branchGridList/Item0") != null, 10);
        var branches = ((BranchPanelController)UI.FindUI(UIName.BranchList)).branchGridList;
        // This is compared in order, so the grid must list the branches in the same sequence as
        // the server's record.
        Assert.Equal(ServerPlayer.Branches.Select(b => b.m_BranchID), branches.DataProvider.Cast<BranchData>().Select(b => b.m_BranchID));
        // The seed's branches are known, so no row shows the question mark.
        Assert.All(branches.GetComponentsInChildren<BranchItemRenderer>(), r => Assert.False(r.labelQuestionMark.activeSelf));
        Click("branchGridList/Item0");
        Click("branchStageListView/Item0");
        ComradeSelector rows = ((ComradeListController)UI.FindUI(UIName.ComradeList)).comradeSelector;
        // Waiting for exactly as many rows as the server has helpers also catches a list opened
        // twice: its extra rows would keep the count from matching, and the wait would time out.
        ClientFixture.Until(() => UI.CurrentPage == UIName.ComradeList && rows.transform.childCount == client.Server.State.Helpers.Count, 10);
        var helpers = rows.DataProvider.Cast<AdventurerInfo>();
        // Both sides are sorted first, so only the set of helper ids matters, not the row order.
        Assert.Equal(client.Server.State.Helpers.Select(h => h.m_nPlayerID).OrderBy(n => n), helpers.Select(h => h.m_nPlayerID).OrderBy(n => n));
        Program.Click("ReturnBtn");
        ClientFixture.Until(() => UI.CurrentPage == UIName.BranchStage, 10);
        // Leaves the main page open so that the next test's InLobby can settle.
        UI.OpenNewPage(UIName.Main);
    }

    [Fact]
    public void AStageBattleRunsByItselfAndIsWonOnlyAfterItsLastWave()
    {
        StartBattle(WinStage, Friend);
        CCreature hurt = null, dead = null;
        bool waveJoined = false;
        // The two team-2 enemies form the later wave. They must not have joined when the fight
        // starts.
        List<CCreature> wave = Enemies.Where(c => c.m_Attribute.m_nTeam == 2).ToList();
        Assert.Equal(2, wave.Count);
        Assert.All(wave, c => Assert.False(c.JoinGame));
        // hurt keeps the first enemy seen damaged but alive, and waveJoined latches once every
        // team-2 enemy has joined. At the first enemy death the fight must still be undecided with
        // some of the wave alive, which shows the win comes only after the last wave.
        ClientFixture.Until(() =>
        {
            hurt = hurt ?? Enemies.FirstOrDefault(c => c.IsAlive && c.HP < c.MaxHP);
            waveJoined |= wave.All(c => c.JoinGame);
            if (dead == null && (dead = Enemies.FirstOrDefault(c => c.IsDead())) != null)
            {
                Assert.Equal(FightResult.eUnknow, AI.m_nFightResult);
                Assert.Contains(wave, c => !c.IsDead());
            }
            return AI.m_nFightResult != FightResult.eUnknow;
        }, 120);
        Assert.NotNull(hurt);
        Assert.NotNull(dead);
        Assert.Equal(FightResult.eWin, AI.m_nFightResult);
        Assert.All(Enemies, c => Assert.True(c.IsDead() && c.HP == 0));
        Assert.True(waveJoined);
        // Every enemy died, and at least one of the player's side is still standing.
        Assert.Equal(AI.m_EnemyNum, AI.m_nDeadEnemy);
        Assert.True(AI.m_nDeadPlayer < AI.m_PlayerNum);
        ToResult();
        // Once the result screen is up, the server holds no open battle for the player.
        Assert.Null(ServerPlayer.Battle);
        Tap(() => Application.loadedLevelName == "4Main");
    }

    [Fact]
    public void AStageAboveThePlayersLevelShowsTheLevelMessageAndDoesNotStart()
    {
        InLobby();
        Assert.True(ConstDataUtil.GetPlayerLevel(Player.Exp) < ModuleBase<WorldModule>.Instance.FindStageByID(HighStage).Data.n_LEVEL);
        // Sends the start request straight from the battle module, skipping the helper list, so
        // the server's level check is what answers.
        ModuleBase<BattleModule>.Instance.CurrentBattleInfo = new BattlePrepareInfo { party = ModuleBase<PartyModule>.Instance.SelectedParty.Clone(PartyType.Common), stage = ModuleBase<WorldModule>.Instance.FindStageByID(HighStage), type = BattleType.BRANCH };
        ModuleBase<BattleModule>.Instance.SendBattleStartReqToServer();
        ClientFixture.Until(() => MessageShown((int)Response_Result.err_LV_Invalid), 10);
        // The extra second gives a wrongly started battle time to show up before the checks that
        // nothing started.
        ClientFixture.Wait(1);
        Assert.Null(ServerPlayer.Battle);
        Assert.Equal("4Main", Application.loadedLevelName);
        UI.Close(UIName.CheckBox, false);
    }

    [Fact]
    public void AWonBattlesResultStepsThroughExpLevelUpGuildExpAndRewardsBackToTheLobby()
    {
        // A normal stage (unlike a branch one) also shows the guild's share of the experience.
        StartBattle(WinStage, Friend, BattleType.Normal);
        // Taken before the result screen, so the gains below are measured against the values
        // before the battle.
        int exp = Player.Exp, gold = Player.Gold, items = ModuleBase<ItemModule>.Instance.ItemList.Count, cards = ModuleBase<CardModule>.Instance.CardNum;
        ToResult();
        var result = (BattleResultUIController)UI.FindUI(UIName.Battle_Result);
        Assert.Equal(exp + 600, Player.Exp);
        // The labels show the levels for the experience before and after the 600 gained.
        Assert.Equal(ConstDataUtil.GetPlayerLevel(exp).ToString(), result.beforeLvLabel.text);
        Assert.Equal(ConstDataUtil.GetPlayerLevel(exp + 600).ToString(), result.afterLvLabel.text);
        Assert.Equal(new[] { 5100001 }, SaveDataMgr.Instance.GetDropItemIDList());
        Assert.Equal(new[] { 200003 }, SaveDataMgr.Instance.GetDropCardIDList());
        // The flags latch across taps, because each step of the result screen is visible only for
        // part of the tapping.
        bool sawGuildExp = false, sawActors = false, sawRewards = false;
        Tap(() =>
        {
            // The expected amount is 600 times that variable divided by 100 in integer arithmetic,
            // so a variable of 15 gives 90.
            sawGuildExp |= result.guildExpResultGroup.activeInHierarchy && result.labelGuildExpNum.text == (600 * ConstDataUtil.GetIVariable(309) / 100).ToString();
            sawActors |= result.m_GroupActorInfo.activeInHierarchy && result.m_GroupActorInfo.transform.childCount > 0;
            sawRewards |= result.rewardListGrid.transform.childCount > 0 && result.battleSpoilsGroup.activeInHierarchy;
            return Application.loadedLevelName == "4Main";
        });
        Assert.True(sawGuildExp);
        Assert.True(sawActors);
        Assert.True(sawRewards);
        Assert.Equal(gold + 300, Player.Gold);
        // The client's totals must match the server's after the result steps.
        Assert.Equal(ServerPlayer.Info.Gold, Player.Gold);
        Assert.Equal(ServerPlayer.Info.Exp, Player.Exp);
        Assert.Equal(items + 1, ModuleBase<ItemModule>.Instance.ItemList.Count);
        Assert.Equal(cards + 1, ModuleBase<CardModule>.Instance.CardNum);
    }

    [Fact]
    public void WinningTheStageThatOpensABranchPopsUpItsMessageInTheLobbyWhoseConfirmListsIt()
    {
        StartBattle(OpeningStage, Friend);
        ToResult();
        Tap(() => Application.loadedLevelName == "4Main");
        ClientFixture.Until(() => UI.FindUI(UIName.BranchMessage, false) is BranchMessage message && message.IsOpened, 30);
        Program.Click("Panel - BranchMessage(Clone)/confirmButton");
        var branches = ((BranchPanelController)UI.FindUI(UIName.BranchList)).branchGridList;
        // The wait needs the grid's data to be loaded with three branches; the branch with id 3 is
        // then checked to be among them.
        ClientFixture.Until(() => UI.CurrentPage == UIName.BranchList && branches.DataProvider != null && branches.DataProvider.Count == 3, 30);
        Assert.Contains(3, branches.DataProvider.Cast<BranchData>().Select(b => b.m_BranchID));
        UI.OpenNewPage(UIName.Main);
    }

    [Fact]
    public void AfterTheResultAHelperWhoIsNoFriendIsSentAFriendRequest()
    {
        StartBattle(WinStage, Stranger);
        // The stranger row's helper has id 10002, the same number found below as that helper's
        // invite code.
        Assert.Equal(10002, ModuleBase<BattleModule>.Instance.TeammateID);
        ToResult();
        // With a helper who is not a friend, the taps end at the helper's brief instead of the
        // lobby.
        Tap(() => Shown(UIName.Social_ComradeBrief));
        Click("btnConfirm");
        ClientFixture.Until(() => Application.loadedLevelName == "4Main", 30);
        GameServer.Player helper = client.Server.State.Players.Find(p => p.Info != null && p.Info.InviteCode == 10002);
        // The request is recorded on the helper's server record under this player's invite code.
        Assert.Contains(helper.FriendApplies, a => a.m_nPlayerID == Player.InviteCode);
    }

    [Fact]
    public void AfterALossARevivalCostsDiamondsUntilTooFewAreLeftAndGivingUpEndsTheBattle()
    {
        // 300 diamonds pay for one revival (leaving 100) but not for a second one.
        SetDiamonds(300);
        StartBattle(LoseStage, Friend);
        ToResult();
        Assert.Equal(FightResult.eLose, AI.m_nFightResult);
        Click("resurrectButton");
        ClientFixture.Until(() => !Shown(UIName.Battle_Result), 10);
        Assert.Equal(100, ModuleBase<PlayerDataModule>.Instance.TotalDiamond);
        Assert.Equal(100, ServerPlayer.Info.FreeDiamond);
        Assert.Equal(FightResult.eUnknow, AI.m_nFightResult);
        // A revival clears the dead count and puts the fight back to undecided.
        Assert.Equal(0, AI.m_nDeadPlayer);

        ToResult();
        Click("resurrectButton");
        ClientFixture.Until(() => MessageShown((int)Response_Result.err_NotEnoughDiamond), 10);
        Assert.True(Shown(UIName.Battle_Result));
        // A refused revival takes nothing from the server's diamonds.
        Assert.Equal(100, ServerPlayer.Info.FreeDiamond);
        UI.Close(UIName.CheckBox, false);
        Click("giveUpButton");
        ClientFixture.Until(() => Application.loadedLevelName == "4Main", 30);
        Assert.Null(ServerPlayer.Battle);
        // Restores the 300 diamonds only when the test passes this far.
        SetDiamonds(300);
    }

    [Fact]
    public void AGuildMemberRevivesFreeWhileTheGuildAllowsAndFallsBackToThePaidRevival()
    {
        GameServer.Guild guild = client.Server.State.Guilds.Find(g => g.Info.ID == ServerPlayer.GuildID);
        guild.Skills.Add(4);   // the talent that allows one free revival
        GuildTalentModule.Instance.LoadTalentEnabled();
        // The client must see the free revival before the battle starts, or the free button would
        // not be offered.
        ClientFixture.Until(() => GuildTalentModule.Instance.GetGuildSkillValue(GuildSkillFunction.FREE_REBORN_TIMES) == 1, 10);
        GuildMemberData me = ModuleBase<GuildModule>.Instance.GetMyGuildMemberData();
        try
        {
            StartBattle(LoseStage, Friend, BattleType.Normal);
            ToResult();
            var result = (BattleResultUIController)UI.FindUI(UIName.Battle_Result);
            Assert.True(result.freeResurrectObj.activeSelf);
            Assert.False(result.resurrectObj.activeSelf);
            Click("freeResurrectButton");
            ClientFixture.Until(() => !Shown(UIName.Battle_Result), 10);
            // The client's count of free revivals used rises to 1.
            Assert.Equal(1, me.m_FreeRebornCount);
            Assert.Equal(FightResult.eUnknow, AI.m_nFightResult);

            // The client still offers it, the server has none left (4393): the paid button comes back.
            me.m_FreeRebornCount = 0;
            ToResult();
            Assert.True(result.freeResurrectObj.activeSelf);
            Click("freeResurrectButton");
            ClientFixture.Until(() => result.resurrectObj.activeSelf, 10);
            Assert.False(result.freeResurrectObj.activeSelf);
            Click("giveUpButton");
            ClientFixture.Until(() => Application.loadedLevelName == "4Main", 30);
        }
        finally
        {
            // Runs even when an assertion fails, so later tests see the guild without the talent
            // and with no free revivals used.
            guild.Skills.Remove(4);
            guild.Members.Find(m => m.PlayerInfo.m_nInviteCode == ServerPlayer.Info.InviteCode).m_FreeRebornCount = 0;
            GuildTalentModule.Instance.LoadTalentEnabled();
        }
    }

    [Fact]
    public void AnAcceptedSuddenEventBringsItsBossAndBonusGold()
    {
        StartBattle(SuddenStage, Friend, BattleType.BRANCH, false);
        ClientFixture.Until(() => Shown(UIName.CheckBox), 30);
        // Accepts the sudden event.
        Click("Button - 0");
        ClientFixture.Until(() => ModuleBase<BattleModule>.Instance.IsSuddenEventBattle && AI.m_fRunGameSec > 0f, 30);
        CCreature boss = AI.GetBoss();
        Assert.Equal(100004, boss.FullID);
        int gold = Player.Gold;
        ClientFixture.Until(() => AI.m_nFightResult != FightResult.eUnknow, 120);
        Assert.Equal(FightResult.eWin, AI.m_nFightResult);
        Assert.True(boss.IsDead());
        ToResult();
        // The battle adds 300 for the stage plus 500 from the event to the gold read once the
        // event fight was on.
        Assert.Equal(gold + 300 + 500, Player.Gold);
        Tap(() => Application.loadedLevelName == "4Main");
    }

    /// <summary>
    /// Sets free diamonds on both client and server and zeroes the platform diamonds on both, so
    /// the total asserted in the revival test comes only from the free amount.
    /// </summary>
    void SetDiamonds(int diamonds)
    {
        ServerPlayer.Info.FreeDiamond = Player.FreeDiamond = diamonds;
        ServerPlayer.Info.DiamondIOS = Player.DiamondIOS = ServerPlayer.Info.DiamondAndroid = Player.DiamondAndroid = 0;
    }
}
