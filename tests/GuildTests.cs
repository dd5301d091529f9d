/*
 * Tests that drive the logged-in client through guild screens and module calls, then check both
 * the client's modules and the in-process server's state. Nearly every test calls Reset first, and
 * the ones that change membership call it again in a finally block. Reset reloads the default
 * seed's guilds into the live server, puts the account back in or out of Alpha, and makes the
 * client fetch its guild data again. Call turns a module's callback API into a blocking wait, Idle
 * waits until no request is in flight, and Open shows a page once its data has loaded. Buttons are
 * pressed through Program.Click with scene object paths, and results are read from UI labels.
 * InBattleDays swaps one row of the integer constant table to move the war into its battle days,
 * and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DnmAI;
using Galnevia.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The guild, its pets and talents and the guild war on the logged-in client, against the server
/// stand-in's guilds. Each test starts from the seed's guilds (the player leads Alpha, with a
/// pending applicant; Beta is the other guild) and leaves them so.
/// </summary>
public class GuildTests : IClassFixture<ClientFixture>
{
    /// <summary>
    /// This fixture is shared by every test in the class, and its Server holds the state that the
    /// tests read and edit directly.
    /// </summary>
    readonly ClientFixture client;

    public GuildTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    static GuildModule Guilds { get { return ModuleBase<GuildModule>.Instance; } }

    static GuildWarModule War { get { return ModuleBase<GuildWarModule>.Instance; } }

    /// <summary>The logged-in account on the server.</summary>
    GameServer.Player Me
    {
        // Matches the server's players to the client by invite code. This returns null if no
        // player matches, and Reset depends on it not being null.
        get { return client.Server.State.Players.Find(p => p.Info != null && p.Info.InviteCode == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode); }
    }

    /// <summary>
    /// Guilds are looked up by Info.ID. After Reset, 1 is Alpha and 2 is Beta, and the lookup
    /// returns null for an ID that is not there.
    /// </summary>
    GameServer.Guild ServerGuild(long id) { return client.Server.State.Guilds.Find(g => g.Info.ID == id); }

    static void Idle()
    {
        // Wait for no request to be running, run 0.3 s of frames, then wait again, so that a
        // request sent while an answer was being handled is also waited for.
        ClientFixture.Until(() => !Singleton<GameServerService>.Instance.IsRunning, 30);
        ClientFixture.Wait(0.3f);
        ClientFixture.Until(() => !Singleton<GameServerService>.Instance.IsRunning, 30);
    }

    /// <summary>Runs a module call that takes a callback, until the callback.</summary>
    static void Call(Action<Action> send)
    {
        // The callback sets done during a frame. If the module never calls back, Until fails the
        // test after 30 s.
        bool done = false;
        send(() => done = true);
        ClientFixture.Until(() => done, 30);
    }

    /// <summary>
    /// The seed's guilds again (or, with inGuild false, the player out of Alpha, whose lead has
    /// passed on), reloaded by the client; the leave penalty over; the lobby with no popup.
    /// </summary>
    void Reset(bool inGuild = true)
    {
        // A battle left over from an earlier failed test is ended here so the client can get back
        // to scene 4Main.
        if (Application.loadedLevelName == "6Battle3DScene")
        {
            DnmAIModule.Instance.DoGameOver();
        }
        ClientFixture.Until(() => Application.loadedLevelName == "4Main", 60);
        Idle();
        // The seed is read again from its file, so edits made by earlier tests to the guilds do
        // not carry over.
        GameServer.State seed = GameServer.State.Load(GameServer.Server.DefaultSeed);
        client.Server.State.Guilds = seed.Guilds;
        // Clears the account's applications and war party, and makes Alpha (ID 1) its guild, or no
        // guild (0).
        Me.GuildApplies.Clear();
        Me.GVGParty = null;
        Me.GuildID = inGuild ? 1 : 0;
        // The seed's leader entry is the account's.
        AdventurerInfo leader = seed.Guilds[0].Members[0].PlayerInfo;
        // The seed's leader entry gets the account's invite code as both its player ID and its
        // invite code, so the server treats the account as that member.
        leader.m_nPlayerID = leader.m_nInviteCode = Me.Info.InviteCode;
        if (!inGuild)
        {
            // Drops the account from Alpha. The member who moves up to index 0 gets class 3, the
            // rank the leader holds, as TheMembersListShowsEveryMember asserts through
            // Guilds.MyClass.
            seed.Guilds[0].Members.RemoveAt(0);
            seed.Guilds[0].Members[0].m_Class = 3;
        }
        // The time recorded on leaving is cleared here, so a test that left the guild does not
        // carry that time into the next test.
        ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime = 0;
        // Goes back to the lobby and reloads the guild and the list of applied guilds. Then it
        // closes any bulletin or message box that these loads opened.
        UI.OpenNewPage(UIName.Main);
        Guilds.GetMyGuildDataByID();
        Idle();
        Call(done => Guilds.GetPlayerApplyGuildList(done));
        UI.Close(UIName.Bulletin, false);
        UI.Close(UIName.CheckBox, false);
    }

    static T Open<T>(UIName name, object data = null) where T : UIView
    {
        // Passing through page None and waiting 0.2 s means the target page is opened afresh, even
        // when it is already the current page.
        UI.Close(UIName.CheckBox, false);
        UI.OpenNewPage(UIName.None);
        ClientFixture.Wait(0.2f);
        UI.OpenNewPage(name, data);
        T view = (T)UI.FindUI(name);
        // Also waits for no request to be running, so any data the page asks for when it opens has
        // arrived before the test reads it. The cast throws if T does not match the page's view
        // type.
        ClientFixture.Until(() => view.IsOpened && !view.IsTransiting && !Singleton<GameServerService>.Instance.IsRunning, 30);
        return view;
    }

    static string Message()
    {
        var box = (MessageBoxController)UI.FindUI(UIName.CheckBox);
        // Returns null when no message box is open. Tests compare against the raw text as shown,
        // for example "#1033 2 12".
        return box.IsOpened ? box.MessageField.text : null;
    }

    static void Type(string path, string text)
    {
        // Sets the input's value directly instead of typing, which is enough for the controllers
        // that read it on click.
        Program.Find(path).GetComponent<UIInput>().value = text;
    }

    [Fact]
    public void SearchingListsTheSeedsGuildsByNameAndPolicyAndAnEmptyResultShowsItsMessage()
    {
        // Starts outside any guild so that searching is possible. The finally block puts the
        // account back in Alpha.
        Reset(false);
        try
        {
            // Name "0", policy 0 and the flag true return both seed guilds. The name "Bet" with
            // policy Intimacy narrows the result to Beta.
            Call(done => Guilds.SearchGuild("0", 0, true, done));
            Assert.Equal(new[] { "Alpha", "Beta" }, Guilds.SearchGuildlist.Select(g => g.m_GuildName));
            Call(done => Guilds.SearchGuild("Bet", (short)GuildType.Intimacy, false, done));
            Assert.Equal("Beta", Guilds.SearchGuildlist.Single().m_GuildName);

            // Beta's policy is not Peace, so the result is empty. The callback must not run; the
            // client shows a message box instead.
            Guilds.SearchGuild("Bet", (short)GuildType.Peace, false, () => Assert.Fail("an empty result opens nothing"));
            ClientFixture.Until(() => Message() == "#1138", 30);
        }
        finally { Reset(); }
    }

    [Fact]
    public void CreatingAGuildChecksNameAndGoldThenMakesThePlayerItsLeaderAndOpensTheHall()
    {
        Reset(false);
        int gold = Me.Info.Gold;
        try
        {
            Open<CreateGuildController>(UIName.CreateGuild);
            // Both the empty name and the 13-character name fall outside the bounds 2 to 12 given
            // in the message. Message is read right after the click, so this check happens in the
            // click handler.
            foreach (string name in new[] { "", "ThirteenChars" })
            {
                Type("Panel - CreateGuild(Clone)/inputGuildName", name);
                Program.Click("Panel - CreateGuild(Clone)/createGuildBtn");
                Assert.Equal("#1033 2 12", Message());
                UI.Close(UIName.CheckBox, false);
            }
            Type("Panel - CreateGuild(Clone)/inputGuildName", "Gamma");
            // Only the client's gold is lowered, so the refusal comes from the client's own check,
            // again read with no frames run.
            ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = 100;
            Program.Click("Panel - CreateGuild(Clone)/createGuildBtn");
            Assert.Equal("#1068", Message());
            UI.Close(UIName.CheckBox, false);

            // With the real gold restored, the request goes to the server, and the test waits for
            // its answer's message before pressing the first button.
            ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = gold;
            Program.Click("Panel - CreateGuild(Clone)/createGuildBtn");
            ClientFixture.Until(() => Message() == "#1035", 30);
            Program.Click("Panel - CheckBox(Clone)/Button - 0");
            ClientFixture.Until(() => UI.CurrentPage == UIName.GuildHall, 30);
            Assert.Equal("Gamma", Guilds.MyGuild.m_GuildName);
            Assert.True(Guilds.IsGuildLeader);
            Assert.Equal(Guilds.MyGuild.ID, Me.GuildID);
            // The server takes the creation cost, which is read from integer variable 269.
            Assert.Equal(gold - ConstDataUtil.GetIVariable(269), Me.Info.Gold);
        }
        finally
        {
            // Creating the guild spent gold on the server, so both the server's copy and the
            // client's copy are put back.
            Me.Info.Gold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = gold;
            Reset();
        }
    }

    [Fact]
    public void ApplyingAndCancellingToggleTheButton()
    {
        Reset(false);
        try
        {
            Call(done => Guilds.SearchGuild("Bet", (short)GuildType.Intimacy, false, done));
            Open<SearchGuildController>(UIName.SearchGuild, Guilds.SearchGuildlist);
            // Before applying, the row shows the label text #1416. After its button answers, it
            // shows #1418, and Beta's applications hold the account's invite code.
            var row = Program.Find("Panel - SearchGuild(Clone)/listView/Item0").GetComponent<GuildListItem>();
            Assert.Equal("#1416", row.labelIsApply.text);
            Program.Click("Panel - SearchGuild(Clone)/listView/Item0/applyBtn");
            ClientFixture.Until(() => row.labelIsApply.text == "#1418", 30);
            Assert.Contains(Me.Info.InviteCode, ServerGuild(2).Applies.Select(a => a.m_nInviteCode));

            // Withdrawing is offered in the applied-guilds view.
            Assert.False(row.applyBtn.gameObject.activeSelf);
            // The lobby's applied-guilds button reopens SearchGuild with the applied list, whose
            // first row now offers the withdrawal.
            Open<AdventureHallController>(UIName.AdventureHall);
            Program.Click("Panel - AdventureHall(Clone)/appliedGuildListBtn");
            ClientFixture.Until(() => UI.CurrentPage == UIName.SearchGuild && Program.Find("Panel - SearchGuild(Clone)/listView/Item0") != null, 10);
            row = Program.Find("Panel - SearchGuild(Clone)/listView/Item0").GetComponent<GuildListItem>();
            Program.Click("Panel - SearchGuild(Clone)/listView/Item0/applyBtn");
            ClientFixture.Until(() => row.labelIsApply.text == "#1416", 30);
            // A withdrawal empties both the server's applications to Beta and the client's list of
            // applied guilds.
            Assert.Empty(ServerGuild(2).Applies);
            Assert.Empty(Guilds.AppliedGuildList);
        }
        finally { Reset(); }
    }

    [Fact]
    public void TheHallShowsTheGuildAndItsApplicantCount()
    {
        Reset();
        var hall = Open<GuildController>(UIName.GuildHall);
        // Level, experience and notice come from the seed's Alpha.
        Assert.Equal("LV 2", hall.labelGuildLevel.text);
        Assert.Equal("1500/3000", hall.labelGuildExp.text);
        Assert.Equal("Welcome", hall.labelGuildPublicNotice.text);
        // Texts with no row keep the values they are given.
        Assert.Equal("#1003 [FFFF00]Alpha[-]", hall.labelGuildName.text);
        Assert.Equal("#1014 4 14", hall.labelGuildMembers.text);
        // The badge counts the seed's one pending applicant.
        Assert.Equal("1", Program.Find("Panel - GuildHall(Clone)/notifyMark/countLabel").GetComponent<UILabel>().text);
        Assert.True(hall.openGuildBoardBtn.gameObject.activeSelf);
        Assert.True(hall.applyListBtn.gameObject.activeSelf);
    }

    [Fact]
    public void TheLeaderEditsTheNoticeAndTheWordRuleRefusesLongOrDirtyOnes()
    {
        Reset();
        // The notice is edited through the module. The test then checks the client's copy and the
        // server's copy.
        Call(done => Guilds.EditGuildBoard("Meet at noon", done));
        Assert.Equal("Meet at noon", Guilds.MyGuild.m_GuildBoard);
        Assert.Equal("Meet at noon", ServerGuild(1).Info.m_GuildBoard);
        // A true result means refused. One character more than integer variable 323 is refused,
        // and so is the listed word, while the plain notice passes.
        Assert.True(ConstDataUtil.CheckDirtyGuildPublicNotice(new string('a', ConstDataUtil.GetIVariable(323) + 1)));
        Assert.True(ConstDataUtil.CheckDirtyGuildPublicNotice("you shit"));
        Assert.False(ConstDataUtil.CheckDirtyGuildPublicNotice("Meet at noon"));
    }

    [Fact]
    public void TheLeaderChangesThePolicyAtOnce()
    {
        Reset();
        var hall = Open<GuildController>(UIName.GuildHall);
        // Picking Item2 sends the change at once, without a confirmation. The server's policy
        // becomes Intimacy, and the label shows its text.
        Program.Click("Panel - GuildHall(Clone)/guildPolicySelector/TypeListView/Item2");
        ClientFixture.Until(() => ServerGuild(1).Info.m_GuildType == (short)GuildType.Intimacy, 30);
        Idle();
        Assert.Equal((short)GuildType.Intimacy, Guilds.MyGuild.m_GuildType);
        Assert.Equal("#1047", Program.Find("Panel - GuildHall(Clone)/guildPolicySelector/SortTypeField").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheMembersListShowsEveryMember()
    {
        Reset();
        Call(done => Guilds.GetGuildMember(done));
        Open<GuildMembersController>(UIName.GuildMembersList);
        // The names are sorted so the order of the rows does not matter. The wait covers rows that
        // are filled only after some frames.
        Func<string[]> names = () => Enumerable.Range(0, 4).Select(i => Program.Find("Panel - GuildMembersList(Clone)/comradeSelector/Item" + i + "/nameLabel").GetComponent<UILabel>().text).OrderBy(n => n).ToArray();
        ClientFixture.Until(() => names()[0] != "", 10);
        Assert.Equal(new[] { "Archer", "Knight", "Mage", "Player1" }, names());
        Assert.Equal(3, Guilds.MyClass);
    }

    [Fact]
    public void AMemberIsPromotedDemotedAndKicked()
    {
        Reset();
        // Returns null once the member has been kicked.
        GuildMemberData Member(string name) { return ServerGuild(1).Members.Find(m => m.PlayerInfo.m_sPlayerName == name); }
        // Member 20002 (Archer) goes from rank 1 to 2 and back to 1. Member 20003 (Mage) is
        // removed, which leaves 4 − 1 = 3 members.
        Call(done => Guilds.UpGuildMemberRank(20002, "Archer", done));
        Assert.Equal(2, Member("Archer").m_Class);
        Assert.Equal(2, Guilds.GetGuildMemberDataFromAdventurerInfo(Member("Archer").PlayerInfo).m_Class);
        Call(done => Guilds.DownGuildMemberRank(20002, done));
        Assert.Equal(1, Member("Archer").m_Class);
        Call(done => Guilds.ForceMemberToLeave(20003, done));
        Assert.Null(Member("Mage"));
        Assert.Equal(3, Guilds.GuildMembersNumber);
    }

    /// <summary>Promoting an officer from the members list asks first, and its first button, yes, hands the lead on.</summary>
    [Fact]
    public void AnOfficersPromotionGoesOnWithTheYesButton()
    {
        Reset();
        try
        {
            Call(done => Guilds.GetGuildMember(done));
            Open<GuildMembersController>(UIName.GuildMembersList);
            string row = "Panel - GuildMembersList(Clone)/comradeSelector/Item";
            ClientFixture.Until(() => Program.Find(row + "0/nameLabel").GetComponent<UILabel>().text != "", 10);
            // The row order is not fixed, so the test finds Knight's index by its label.
            int knight = Enumerable.Range(0, 4).First(i => Program.Find(row + i + "/nameLabel").GetComponent<UILabel>().text == "Knight");
            Program.Click(row + knight);
            ClientFixture.Until(() => UI.FindUI(UIName.ManageGuildMember, false) != null && UI.FindUI(UIName.ManageGuildMember).IsOpened, 10);
            Program.Click("Panel - ManageGuildMember(Clone)/upRankBtn");
            ClientFixture.Until(() => UI.FindUI(UIName.CheckBox).IsOpened, 10);
            // The first button must carry the YES text. Pressing it makes Knight class 3, and the
            // finally block's Reset gives the lead back.
            Assert.Equal(ConstDataUtil.GetUIText((int)TEXT_ID.YES_TEXT), Program.Find("Panel - CheckBox(Clone)/Button - 0").GetComponent<UILabel>().text);
            Program.Click("Panel - CheckBox(Clone)/Button - 0");
            ClientFixture.Until(() => ServerGuild(1).Members.Find(m => m.PlayerInfo.m_sPlayerName == "Knight").m_Class == 3, 30);
        }
        finally { Reset(); }
    }

    [Fact]
    public void AnApprovedApplicantJoinsTheMembersAndTheHallOpens()
    {
        Reset();
        Open<GuildApplyListController>(UIName.GuildApplyList);
        // The first applicant's brief opens, and its confirm button accepts them. This returns the
        // client to the hall, and the client and server lists of applicants are emptied.
        Program.Click("Panel - GuildApplyList(Clone)/comradeSelector/Item0");
        ClientFixture.Until(() => UI.CurrentPage == UIName.Social_ComradeBrief, 30);
        Program.Click("Panel - Social_ComradeBrief(Clone)/btnConfirm");
        ClientFixture.Until(() => UI.CurrentPage == UIName.GuildHall, 30);
        Idle();
        Assert.Contains("Newcomer", Guilds.GuildMembersList.Select(m => m.PlayerInfo.m_sPlayerName));
        Assert.Empty(Guilds.GuildApplyList);
        Assert.Empty(ServerGuild(1).Applies);
    }

    [Fact]
    public void LeavingAsksForConfirmationAndClearsTheGuild()
    {
        Reset();
        try
        {
            Open<GuildController>(UIName.GuildHall);
            // The confirmation appears at once, and the guild stays set until its first button is
            // pressed.
            Program.Click("Panel - GuildHall(Clone)/dropOutGuildBtn");
            Assert.Equal("#1026 0", Message());
            Assert.NotNull(Guilds.MyGuild);
            Program.Click("Panel - CheckBox(Clone)/Button - 0");
            ClientFixture.Until(() => UI.CurrentPage == UIName.Territory, 30);
            Assert.Null(Guilds.MyGuild);
            Assert.Equal(0, Me.GuildID);
            // Leaving records a penalty time, which Reset clears again.
            Assert.True(ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime > 0);
            // The lead passes to the officer.
            Assert.Equal("Knight", ServerGuild(1).Members.Single(m => m.m_Class == 3).PlayerInfo.m_sPlayerName);
        }
        finally { Reset(); }
    }

    [Fact]
    public void APetIsUnlockedChosenAndFedWithMaterialsUpToItsLimit()
    {
        Reset();
        var pets = ModuleBase<GuildPetModule>.Instance;
        Open<GuildPetController>(UIName.GuildPet);
        // Feeding with no material chosen only shows a message.
        Program.Click("Panel - GuildPet(Clone)/feedPetBtn");
        Assert.Equal("#1396", Message());
        UI.Close(UIName.CheckBox, false);
        // A material slot opens the item list in its feed mode.
        Program.Click("Panel - GuildPet(Clone)/materialEquipment[0]");
        ClientFixture.Until(() => UI.CurrentPage == UIName.ItemList, 30);

        // Unlocking pet 2 brings the list to 2 entries. After CountUnlockPets, unlocking pet 3 is
        // refused with a message, so no callback is passed.
        Call(done => pets.UnLockGuildPet(new GuildPetItem(new GuildPetData { m_ConstdataID = 2 }, null), done));
        Assert.Equal(2, pets.GuildPetsList.Count);
        pets.CountUnlockPets();
        pets.UnLockGuildPet(new GuildPetItem(new GuildPetData { m_ConstdataID = 3 }, null), null);
        Assert.Equal("#1343", Message());

        // Selecting pet 2 is stored on the server as the account's pet.
        pets.SelectGuildPet(2);
        Idle();
        Assert.Equal(2, Me.GuildPet);
        int gold = Me.Info.Gold;
        byte result = 0;
        Action<byte> fed = type => result = type;
        pets.OnPetEnhanceComplete += fed;
        try
        {
            // Feeding 2 units of item 2003 at 100 each gives pet 2 an experience of 200 and costs
            // 200 gold. The stack goes from 5 to 3.
            pets.FeedPet(2, new List<TradeItemInfo> { new TradeItemInfo { m_iItemUniqueID = 2003, m_iItemID = 5100021, m_iAmount = 2 } });
            ClientFixture.Until(() => result != 0, 30);
        }
        finally { pets.OnPetEnhanceComplete -= fed; }
        Assert.Equal(200, pets.GuildPetsList.Find(p => p.m_ConstdataID == 2).m_Exp);
        Assert.Equal(gold - 2 * 100, Me.Info.Gold);
        Assert.Equal(gold - 2 * 100, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold);
        Assert.Equal(3, ModuleBase<ItemModule>.Instance.FindItemByUID(2003).StackNum);
        // Puts the server's stack and gold back, then asks for the item list again so the client
        // matches.
        Me.Items.Find(i => i.m_iUniqueID == 2003).m_iStack = 5;
        Me.Info.Gold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = gold;
        Call(done => ModuleBase<ItemModule>.Instance.SendCommand(new DivinaMProtocol.Item.ItemListReq(), evt => done()));

        // A second tap on feed before the answer sends no second feed. The screen's own handler
        // plays effects that this seed has not downloaded, so the test listens in its place; it
        // takes the handler off twice, as a second tap that got through would have added it again.
        var screen = Open<GuildPetController>(UIName.GuildPet);
        Program.Click("Panel - GuildPet(Clone)/materialEquipment[0]");
        ClientFixture.Until(() => UI.CurrentPage == UIName.ItemList, 30);
        Program.Click("ItemSelectorView/Item0");
        ClientFixture.Until(() => Program.Find("OkButton") != null, 10);
        Program.Click("OkButton");
        Program.Click("confirmButton");
        ClientFixture.Until(() => UI.CurrentPage == UIName.GuildPet, 30);
        Program.Click("Panel - GuildPet(Clone)/feedPetBtn");
        Program.Click("Panel - GuildPet(Clone)/feedPetBtn");
        pets.OnPetEnhanceComplete -= screen.OnEnhanceServerResponse;
        pets.OnPetEnhanceComplete -= screen.OnEnhanceServerResponse;
        pets.OnPetEnhanceComplete += fed;
        try { Idle(); }
        finally { pets.OnPetEnhanceComplete -= fed; }
        // One unit fed once costs 100, so only one feed reached the server.
        Assert.Equal(gold - 100, Me.Info.Gold);
        // The same restore as after the first feed.
        Me.Items.Find(i => i.m_iUniqueID == 2003).m_iStack = 5;
        Me.Info.Gold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = gold;
        Call(done => ModuleBase<ItemModule>.Instance.SendCommand(new DivinaMProtocol.Item.ItemListReq(), evt => done()));
    }

    [Fact]
    public void ATalentNeedsItsPrerequisiteAndItsCostAndAResetWaitsForItsCooldown()
    {
        Reset();
        var talents = ModuleBase<GuildTalentModule>.Instance;
        // Talent 2 is marked before talent 1 is enabled, so its prerequisite reports false. Talent
        // 1 has both its prerequisite and its cost.
        talents.currentGuildTalentListType = GuildTalentListType.TYPE_PLAYER;
        talents.Mark(talents.FindGuildTalent(2));
        Assert.False(talents.currentGuildTalentItemPrerequisiteEnabled);
        talents.Mark(talents.FindGuildTalent(1));
        Assert.True(talents.currentGuildTalentItemPrerequisiteEnabled && talents.currentGuildTalentItemCostEnough);

        bool enabled = false, reset = false, failed = false;
        Action onEnabled = () => enabled = true, onReset = () => reset = true, onFailed = () => failed = true;
        talents.OnEnableTalentSuccessful += onEnabled;
        talents.OnResetTalentSuccessful += onReset;
        talents.OnResetTalentFail += onFailed;
        try
        {
            // Enabling talent 1 stores it as the server's only skill, marks it enabled on the
            // client and adds 1 to petIncreasePoint. It also satisfies talent 2's prerequisite.
            talents.SendTalentEnable();
            ClientFixture.Until(() => enabled, 30);
            Assert.Equal(new[] { 1 }, ServerGuild(1).Skills);
            Assert.True(talents.FindGuildTalent(1).isEnabled);
            Assert.Equal(1, talents.petIncreasePoint);
            talents.Mark(talents.FindGuildTalent(2));
            Assert.True(talents.currentGuildTalentItemPrerequisiteEnabled);

            // The first reset empties the server's skills and clears resetable. A second reset
            // straight away reports failure.
            talents.SendResetGuildTalent();
            ClientFixture.Until(() => reset, 30);
            Assert.Empty(ServerGuild(1).Skills);
            Assert.False(talents.resetable);
            talents.SendResetGuildTalent();
            ClientFixture.Until(() => failed, 30);
        }
        finally
        {
            talents.OnEnableTalentSuccessful -= onEnabled;
            talents.OnResetTalentSuccessful -= onReset;
            talents.OnResetTalentFail -= onFailed;
            Reset();
            // The handlers are removed and the guilds reset, then the client reloads which talents
            // are enabled so the next test sees the seed's talents.
            talents.LoadTalentEnabled();
            Idle();
        }
    }

    [Fact]
    public void TheLeaderSignsUpWithThreeBattleTimesInTheSignUpDays()
    {
        Reset();
        // With the seed's constants, today falls in the sign-up days.
        Call(done => War.LoadSignInData(done));
        War.UpdateBattleTimeType();
        Assert.Equal(BattleTimeType.In_SignUpTime, War.battleTimeType);
        Assert.True(War.isShowSignUpSeasonTime);
        War.selectBattleRegion.Clear();
        // The choices 2, 0 and 1 end up on the server as battle times 1, 2 and 3. Each round gets
        // Beta (ID 2) as its rival.
        War.selectBattleRegion.AddRange(new[] { 2, 0, 1 });
        Call(done => War.SendSignUpData(done));
        Assert.True(War.isSignIn);
        Assert.False(War.isShowSignUpSeasonTime);
        Assert.Equal(new short[] { 1, 2, 3 }, ServerGuild(1).GVGFights);
        Assert.All(War.listRoundItem, round => Assert.Equal(2, round.rivalGuildID));
        Assert.Equal(new short[] { 1, 2, 3 }, War.listRoundItem.Select(r => r.battleTime));
    }

    [Fact]
    public void TheWarPartyIsSetFromTheCardListAndSaved()
    {
        Reset();
        Open<GuildController>(UIName.GuildHall);
        Program.Click("guildWarBtn");
        ClientFixture.Until(() => UI.CurrentPage == UIName.GuildWarViewMain, 30);
        // The page draws before the server's party arrives: no exception, and its leader skill waits for the party.
        var exceptions = new List<string>();
        Action<LogType, string> log = EngineHost.LogHandler;
        // Wraps the log handler to collect exceptions, and the finally block puts the old handler
        // back.
        EngineHost.LogHandler = (type, message) => { if (type == LogType.Exception) exceptions.Add(message); log(type, message); };
        try
        {
            Program.Click("leftPanelBattlePartyBtn");
            ClientFixture.Until(() => UI.CurrentPage == UIName.GuildWarViewBattleParty && Me.GVGParty != null, 30);
        }
        finally { EngineHost.LogHandler = log; }
        Assert.Empty(exceptions);
        // The leader skill shown is that of the party's first member.
        Assert.Equal(Me.GVGParty.Members[0], ((GuildWarViewBattlePartyController)UI.FindUI(UIName.GuildWarViewBattleParty)).partyLeaderSkill.CurrentItem.UniqueID);
        // Replacing member 1 with the fourth card must change the server's party entry. After the
        // page returns, the client's list of party members matches it.
        long second = Me.GVGParty.Members[1];
        Program.Click("currentPartyItemRenderer/MemberList/Item1");
        ClientFixture.Until(() => UI.CurrentPage == UIName.CardList && !UI.FindUI(UIName.CardList).IsTransiting, 30);
        Program.Click("CardSelectorView/Item3");
        Program.Click("ConfirmBtn");
        // The card list goes back to the guild war, which opens the party again with the card.
        ClientFixture.Until(() => UI.CurrentPage == UIName.GuildWarViewBattleParty && Me.GVGParty.Members[1] != second, 30);
        Idle();
        Call(done => War.GetGuildPartyList(done));
        Assert.Equal(Me.GVGParty.Members[1], War.GuildWarParty.ListMemberUID()[1]);
        UI.OpenNewPage(UIName.Main);
    }

    [Fact]
    public void TheWarScheduleRankingAndRewardListsShowTheSeedsData()
    {
        Reset();
        Call(done => War.LoadRankList(done));
        // The ranking and the two reward lists come from the seed's data.
        Assert.Equal("Beta", War.listRankItem.Single().guildName);
        Assert.Equal(40, War.listRankItem.Single().score);
        Assert.Equal(new[] { 100, 50 }, War.listRewardRankItem.Select(r => r.rewardItem1.param));
        Assert.Equal(new[] { 20, 1000 }, War.listRewardDailyItem.Select(r => r.rewardItem2.param));
        // Outside a round the rounds page does not open.
        Call(done => War.LoadSignInData(done));
        // Outside a round, asking for the rounds page shows a message instead.
        War.pageController.LoadingDataBeforeShow(UIName.GuildWarViewJoinBattle);
        ClientFixture.Until(() => Message() == "#1367", 30);
    }

    /// <summary>The war in its battle days: variable 340 (sign-up days) 1, Alpha signed up against Beta.</summary>
    void InBattleDays(Action test)
    {
        string file = Path.Combine(GameServer.Server.RepoRoot, "Assembly-CSharp", "Data", "ConstData", "VARIABLE_INTEGER.tsv");
        string text = File.ReadAllText(file);
        // Integer variable 340 sets the length of the sign-up days. The multiline regex rewrites
        // its row to 1, which moves today into the battle days, and the original text is read back
        // in the finally block.
        ConstDataReader.Instance.ReadData(Encoding.UTF8.GetBytes(Regex.Replace(text, @"^340\t\t\d+", "340\t\t1", RegexOptions.Multiline)));
        try
        {
            Reset();
            GameServer.Guild alpha = ServerGuild(1), beta = ServerGuild(2);
            // Alpha gets rounds 1 to 3 against Beta, with each of Beta's members as a rival whose
            // result starts at 1.
            alpha.GVGFights = new List<short> { 1, 2, 3 };
            alpha.GVGRounds = alpha.GVGFights.Select(time => new GVGRivalGuildData
            {
                GuildID = 2, Name = "Beta", FightTime = time,
                RivalMemberData = beta.Members.Select(m => new GVGRivalMemberData { PlayerInfo = m.PlayerInfo, m_Identify = m.PlayerInfo.m_nPlayerID, m_RivalResult = 1 }).ToList(),
            }).ToList();
            // The sign-in data is loaded again so the client sees the rounds just set on the
            // server.
            Call(done => War.LoadSignInData(done));
            War.UpdateBattleTimeType();
            test();
        }
        finally
        {
            ConstDataReader.Instance.ReadData(Encoding.UTF8.GetBytes(text));
            Reset();
            Call(done => War.LoadSignInData(done));
            War.UpdateBattleTimeType();
        }
    }

    [Fact]
    public void ARivalIsChosenAndFoughtToTheEndForPoints()
    {
        InBattleDays(() =>
        {
            Assert.True(War.isInBattleRound);
            Call(done => Guilds.GetGuildWarRemainTime(done));
            Call(done => War.LoadRivalList(done));
            Assert.Equal(new[] { "Rival1", "Rival2" }, War.currentRivalList.Select(r => r.PlayerInfo.m_sPlayerName));
            // The battle info is built by hand: the PVP party as a common party, type GVG, the
            // chosen rival's ID, and the war's stage.
            War.CurrentChooseGVGRivalMember = War.currentRivalList[0];
            ModuleBase<BattleModule>.Instance.CurrentBattleInfo = new BattlePrepareInfo
            {
                party = ModuleBase<PartyModule>.Instance.SelectedPVPParty.Clone(PartyType.Common),
                type = BattleType.GVG,
                PVPUniqueID = War.CurrentChooseGVGRivalMember.m_Identify,
                stage = ModuleBase<WorldModule>.Instance.FindStageByID(War.GVGStageID),
            };
            // Stores a battle speed multiple of 2 before the battle starts.
            PlayerPrefs.SetInt("BattleFastMultiple", 2);
            ModuleBase<BattleModule>.Instance.SendBattleStartReqToServer();
            ClientFixture.Until(() => Application.loadedLevelName == "6Battle3DScene", 60);
            // Alpha's points rise once the battle's result reaches the server. They must equal
            // either the win points or the lose points, and the client's score must catch up.
            ClientFixture.Until(() => ServerGuild(1).Info.m_GVGPoint > 0, 120);
            int points = ServerGuild(1).Info.m_GVGPoint;
            Assert.Contains(points, new[] { client.Server.State.GVGWinPoints, client.Server.State.GVGLosePoints });
            ClientFixture.Until(() => War.GVGGetScore == points, 30);
            // Rival 30001's result has moved past its starting 1.
            Assert.Contains(ServerGuild(1).GVGRounds.SelectMany(r => r.RivalMemberData), r => r.m_Identify == 30001 && r.m_RivalResult > 2);
            DnmAIModule.Instance.DoGameOver();
            ClientFixture.Until(() => Application.loadedLevelName == "4Main", 60);
            Idle();

            // No play time left: the opponent list does not open.
            Guilds.GetGuildWarRemainTime(() => Assert.Fail("no play time is left"));
            ClientFixture.Until(() => Message() == "#1404", 30);
        });
    }
}
