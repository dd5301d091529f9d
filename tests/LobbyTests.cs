/*
 * Exercises the lobby, gacha and branch screens on the shared logged-in client, both by clicking
 * named objects and by calling module methods. Results are checked against the in-process server's
 * player. Tests change shared state directly on both sides (diamonds, coupons, activities, card
 * space, local data), and some restore it in finally blocks. Open waits out the lobby, closes
 * overlays and passes through a blank page before showing the target, so each test starts from the
 * same page state.
 */
using System.Linq;
using System.Reflection;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby (banner, daily routine, notice board, activity quests, function buttons), the gacha and
/// the branch line screens, driven through their views on the logged-in client.
/// </summary>
public class LobbyTests : IClassFixture<ClientFixture>
{
    readonly ClientFixture client;

    public LobbyTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    static PlayerDataModule Player { get { return ModuleBase<PlayerDataModule>.Instance; } }

    static CardModule Cards { get { return ModuleBase<CardModule>.Instance; } }

    /// <summary>
    /// Lets the lobby's daily routine end (it pops up the notice board once its requests are done),
    /// closes the notice board and any message, leaves the page for a blank one (a page shown again
    /// without a hide binds its handlers twice), opens the page and runs frames until it has shown.
    /// </summary>
    static T Open<T>(UIName name, object data = null) where T : UIView
    {
        UIView main = UI.FindUI(UIName.Main);
        // Waits on the lobby page object even when it is not current, so a lobby still showing or
        // still sending its daily requests finishes first.
        ClientFixture.Until(() => !main.IsTransiting && !Singleton<GameServerService>.Instance.IsRunning, 30);
        ClientFixture.Wait(0.2f);
        UI.Close(UIName.Bulletin, false);
        UI.Close(UIName.CheckBox, false);
        UI.OpenNewPage(UIName.None);
        ClientFixture.Wait(0.2f);
        UI.OpenNewPage(name, data);
        T view = (T)UI.FindUI(name);
        // A page counts as ready only once the loading overlay has closed as well.
        ClientFixture.Until(() => view.IsOpened && !view.IsTransiting && !UI.FindUI(UIName.Loading).IsOpened, 30);
        return view;
    }

    static bool MessageShown(string text)
    {
        var box = (MessageBoxController)UI.FindUI(UIName.CheckBox);
        return box.IsOpened && box.MessageField.text == text;
    }

    /// <summary>The player's diamonds and, while the seed's coupon stack is held, gacha coupons on the server and in the client alike.</summary>
    void SetDiamonds(int diamonds, short coupons = 0)
    {
        PlayerInfo server = client.Server.State.Players[0].Info;
        server.FreeDiamond = Player.PlayerInfoData.FreeDiamond = diamonds;
        // The platform diamond fields are zeroed on both sides, so the given amount is the only
        // diamond balance.
        server.DiamondIOS = Player.PlayerInfoData.DiamondIOS = server.DiamondAndroid = Player.PlayerInfoData.DiamondAndroid = 0;
        BackpackItem coupon = ModuleBase<ItemModule>.Instance.FindItemByUID(2301);
        // The client may no longer hold the coupon stack, hence the null check; on the server
        // every entry with that UID is set.
        coupon?.UpdateStackNum(coupons);
        client.Server.State.Players[0].Items.FindAll(i => i.m_iUniqueID == 2301).ForEach(i => i.m_iStack = coupons);
    }

    [Fact]
    public void TheBannerOpensItsScreenAndTheFoldButtonSlidesItAway()
    {
        Open<MainController>(UIName.Main);
        var banner = Program.Find("Panel - Main(Clone)/banner").GetComponent<UIImageBanner>();
        // Waits until an image exists at index 1, i.e. the banner data has arrived.
        ClientFixture.Until(() => banner.getImageObj(1) != null, 30);
        // Each show slides the banner to its fold state first; a click during that slide is dropped.
        ClientFixture.Wait(0.5f);
        Transform panel = Program.Find("Panel - Main(Clone)/bannerOffsetPanel").transform;
        float x = panel.localPosition.x;
        Program.Click("Panel - Main(Clone)/switchFoldBtn");
        ClientFixture.Wait(0.5f);
        // The fold moves the panel 292 units one way or the other, to two decimals; the second
        // click brings it back to the starting x.
        Assert.Equal(292f, Mathf.Abs(panel.localPosition.x - x), 2);
        Program.Click("Panel - Main(Clone)/switchFoldBtn");
        ClientFixture.Wait(0.5f);
        Assert.Equal(x, panel.localPosition.x, 2);

        // The seed's screen banner carries the UIName number of the gacha screen.
        while (banner.getImageObj(banner.getImageIdx()).bannerInfo.Type != (byte)BannerUtility.BannerType.ACTIVITY)
        {
            // Steps through the images until the shown one is of the activity type.
            banner.Next();
        }
        Program.Click("Panel - Main(Clone)/bannerEventListener");
        ClientFixture.Until(() => UI.CurrentPage == UIName.Gacha, 30);
    }

    [Fact]
    public void TheLobbyStandsTheSelectedPartyOnTheTownPlate()
    {
        // The town is read from the local cache only, and the start downloads no file that is not a patch file.
        var loader = new MultiLoader();
        // Fetching the bundle first puts the town into the local cache that the lobby reads from.
        loader.AddRelativePath("UI/MainScene.unity3d", AssetType.BYTES, 0, false);
        loader.Start(1);
        ClientFixture.Until(() => loader.IsDone, 30);
        MainController main = Open<MainController>(UIName.Main);
        GameObject plate = main.ActorPlate.Plate;
        Assert.Equal("DS_LOBBY_001_I", plate.name);
        // The plate holds one 3D actor loader for each card of the selected party.
        Assert.Equal(ModuleBase<PartyModule>.Instance.SelectedParty.ListCardItem().Count, plate.GetComponentsInChildren<Actor3DLoader>().Length);
    }

    [Fact]
    public void TheDailyRoutineRunsOnceAServerDay()
    {
        // A last-shown date of yesterday makes the next lobby show run the daily routine.
        Player.LocalData.LastShowMainTime = ServerTime.Date.AddDays(-1);
        Open<MainController>(UIName.Main);
        // At its end the routine pops the notice board, and the server records a login time.
        ClientFixture.Until(() => UI.FindUI(UIName.Bulletin).IsOpened && client.Server.State.Players[0].Info.LastLoginTime > 0, 30);
        Assert.Equal(ServerTime.Date.Date, Player.LocalData.LastShowMainTime.Date);

        UI.Close(UIName.Bulletin);
        Open<MainController>(UIName.Main);
        // On the same day, two seconds of frames pass with no notice board.
        ClientFixture.Wait(2);
        Assert.False(UI.FindUI(UIName.Bulletin).IsOpened);
    }

    [Fact]
    public void TheNoticeBoardLoadsTheAnnouncementsAndCloses()
    {
        Open<MainController>(UIName.Main);
        UI.Popup(UIName.Bulletin);
        var board = (DNM.BulletinController)UI.FindUI(UIName.Bulletin);
        ClientFixture.Until(() => board.webView.enabled && board.webView.URL == Config.BulletinURL, 30);
        // The board hides the lobby page while open and shows it again on close.
        Assert.False(UI.FindUI(UIName.Main).gameObject.activeSelf);
        Program.Click("Panel - Bulletin(Clone)/closeBtn");
        ClientFixture.Until(() => !board.IsOpened, 10);
        Assert.True(UI.FindUI(UIName.Main).gameObject.activeSelf);
    }

    [Fact]
    public void TheActivityQuestButtonOpensTheQuestsOnlyWhileAnActivityRuns()
    {
        Open<MainController>(UIName.Main);
        Program.Click("Panel - Main(Clone)/ButtonActivityQuest");
        // The seed has no activity, so the button answers with a message instead of a page.
        ClientFixture.Until(() => MessageShown("No any activityQuect"), 30);

        // The next lobby open sees an activity added on the server; the finally removes it for the
        // other tests.
        client.Server.State.Activities.Add(new ActivityData { m_iActivityID = 1 });
        try
        {
            Open<MainController>(UIName.Main);
            Program.Click("Panel - Main(Clone)/ButtonActivityQuest");
            ClientFixture.Until(() => UI.CurrentPage == UIName.ActivityQuest, 30);
        }
        finally
        {
            client.Server.State.Activities.Clear();
        }
    }

    [Fact]
    public void ALockedLobbyButtonShowsItsLevelAndOpensNothing()
    {
        Open<MainController>(UIName.Main);
        var go = new GameObject("PvpButton");
        // The button is built inactive and its private fields are set by reflection before
        // activation, so it sees them when it becomes active.
        go.SetActive(false);
        var button = go.AddComponent<LobbyMenuButton>();
        var level = new GameObject("level").AddComponent<UILabel>();
        // Pairs of private field name and value.
        var fields = new object[] { "btnEnum", LobbyMenuButton.LobbyMenuButtonEnum.Pvp, "iconSprite", go.AddComponent<UISprite>(), "levelLabel", level, "UnableGameObject", new GameObject("unable") };
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(LobbyMenuButton).GetField((string)fields[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, fields[i + 1]);
        }
        go.SetActive(true);
        try
        {
            // The player's level is below the unlock level in variable 158, so the button shows as
            // locked, with UI text 842 formatted with that level.
            Assert.True(ConstDataUtil.GetPlayerLevel(Player.PlayerInfoData.Exp, 1) < ConstDataUtil.GetIVariable(158));
            Assert.Equal(ConstDataUtil.GetUIText(842, ConstDataUtil.GetIVariable(158)), level.text);
            // A click on the locked button opens nothing: the page is still Main after a second of
            // frames.
            UICamera.Notify(go, "OnClick", null);
            ClientFixture.Wait(1);
            Assert.Equal(UIName.Main, UI.CurrentPage);

            // The branch line entry opens the branch list.
            LobbyMenuButton.OnLobbyBtnClick(LobbyMenuButton.LobbyMenuButtonEnum.BranchLine);
            ClientFixture.Until(() => UI.CurrentPage == UIName.BranchList, 30);
        }
        finally
        {
            Object.Destroy(go);
        }
    }

    [Fact]
    public void ASingleAndAMultiDrawCostTheirPriceAndPutTheCardsInTheBox()
    {
        // 300 diamonds cover both draws: 300 - 50 = 250, then 250 - 250 = 0.
        SetDiamonds(300);
        GachaPanelController gacha = Open<GachaPanelController>(UIName.Gacha);
        ClientFixture.Until(() => gacha.buyOneLabel.text == "50", 30);
        Assert.Equal("250", gacha.buyMultiLabel.text);
        // The multi draw's count label comes from variable 161.
        Assert.Equal(ConstDataUtil.GetIVariable(161).ToString(), gacha.buyMultiTimesLabel.text);

        foreach (bool multi in new[] { false, true })
        {
            // drawn is 10 for the multi draw, and the card counts must grow by that much on client
            // and server alike.
            int diamonds = Player.TotalDiamond, cards = Cards.CardNum, drawn = multi ? 10 : 1;
            Program.Click(multi ? "buyMultiBtn" : "buyOneBtn");
            ClientFixture.Until(() => UI.FindUI(UIName.CheckBox).IsOpened, 10);
            // Button - 0 is the confirm box's first button, which sends the draw.
            Program.Click("Button - 0");
            GachaCardResultListController result = multi ? gacha.gachaCardResultList : gacha.gachaCardResultListOneItem;
            ClientFixture.Until(() => result.IsOpened && !result.IsTransiting, 30);
            Assert.Equal(diamonds - (multi ? 250 : 50), Player.TotalDiamond);
            Assert.Equal(cards + drawn, Cards.CardNum);
            Assert.Equal(Cards.CardNum, client.Server.State.Players[0].Cards.Count);
            Assert.Equal(drawn, result.resultList.DataProvider.Count);
            UI.Close(result);
            // Waits for the loading overlay to close before the next round.
            ClientFixture.Until(() => !UI.FindUI(UIName.Loading).IsOpened, 30);
        }
    }

    [Fact]
    public void ASingleDrawSpendsAHeldCouponAndNoDiamonds()
    {
        // Each single draw costs one of the two coupons (2 to 1 to 0), and while any is held the
        // label shows the cost 1.
        SetDiamonds(300, 2);
        GachaPanelController gacha = Open<GachaPanelController>(UIName.Gacha);
        foreach (int left in new[] { 1, 0 })
        {
            ClientFixture.Until(() => gacha.buyOneLabel.text == "1" && !UI.FindUI(UIName.Loading).IsOpened, 30);
            Program.Click("buyOneBtn");
            ClientFixture.Until(() => UI.FindUI(UIName.CheckBox).IsOpened, 10);
            Program.Click("Button - 0");
            ClientFixture.Until(() => gacha.gachaCardResultListOneItem.IsOpened && !gacha.gachaCardResultListOneItem.IsTransiting, 30);
            Assert.Equal(left, ModuleBase<ItemModule>.Instance.GetItemNumByType(ItemType.GachaCoupon));
            // After each coupon draw the server's free diamonds are still 300.
            Assert.Equal(300, client.Server.State.Players[0].Info.FreeDiamond);
            UI.Close(gacha.gachaCardResultListOneItem);
        }
        // Once the last coupon is spent, the single draw costs 50 diamonds again.
        ClientFixture.Until(() => gacha.buyOneLabel.text == "50", 30);
    }

    /// <summary>The arrows scroll the activity icons (UIItemList's position); an icon's click selects its activity.</summary>
    [Fact]
    public void TheArrowsScrollTheActivitiesAndAnIconSelectsOne()
    {
        SetDiamonds(300);
        GachaPanelController gacha = Open<GachaPanelController>(UIName.Gacha);
        ClientFixture.Until(() => gacha.buyOneLabel.text == "50" && !UI.FindUI(UIName.Loading).IsOpened, 30);
        // At position 0 the back arrow is off; one step forward reaches position 1, where the
        // forward arrow turns off.
        Assert.False(gacha.prevTypeBtn.isEnabled);
        Program.Click("nextTypeBtn");
        Assert.Equal(1, gacha.gachaTypeSelector.Position);
        Assert.False(gacha.nextTypeBtn.isEnabled);
        Assert.True(gacha.prevTypeBtn.isEnabled);
        Program.Click("gachaTypeSelector/Item1/button");
        // Choosing the second icon selects activity 2, whose single draw costs 200.
        ClientFixture.Until(() => gacha.buyOneLabel.text == "200" && !UI.FindUI(UIName.Loading).IsOpened, 30);
        Assert.Equal(2, ((GachaActivityItem)gacha.gachaTypeSelector.SelectedItem).ActivityID);
        Program.Click("prevTypeBtn");
    }

    [Fact]
    public void WithTooFewDiamondsOrAFullBoxNoDrawIsSent()
    {
        SetDiamonds(10);
        Open<GachaPanelController>(UIName.Gacha);
        int cards = client.Server.State.Players[0].Cards.Count;
        Program.Click("buyOneBtn");
        // 10 diamonds are below the 50 of a single draw, so the client shows the
        // not-enough-diamond message from the message table.
        ClientFixture.Until(() => MessageShown(ConstDataUtil.GetMessage((int)Response_Result.err_NotEnoughDiamond)), 10);

        SetDiamonds(300);
        short space = Player.PlayerInfoData.ExtraCardSpace;
        // Setting the extra space to the card count minus the basic box size makes the box exactly
        // full.
        Player.PlayerInfoData.ExtraCardSpace = (short)(Cards.CardNum - ConstDataUtil.GetIVariable("BASIC_ROLEBOX"));
        try
        {
            UI.Close(UIName.CheckBox, false);
            ClientFixture.Wait(1);
            Program.Click("buyOneBtn");
            ClientFixture.Until(() => UI.FindUI(UIName.CheckBox).IsOpened, 10);
            Assert.True(Cards.IsFull);
        }
        finally
        {
            // Restores the extra space even when an assertion fails.
            Player.PlayerInfoData.ExtraCardSpace = space;
        }
        ClientFixture.Wait(1);
        // Neither attempt reached the server: its card count and diamonds are unchanged.
        Assert.Equal(cards, client.Server.State.Players[0].Cards.Count);
        Assert.Equal(300, client.Server.State.Players[0].Info.FreeDiamond);
    }

    [Fact]
    public void TheBranchListShowsTheOpenBranchesAndAStageListWithItsLocks()
    {
        BranchPanelController list = Open<BranchPanelController>(UIName.BranchList);
        // The open filter keeps the branches the server reports (the table's others stay hidden).
        var seed = client.Server.State.Players[0].Branches.Select(b => b.m_BranchID).ToList();
        // Waits until the grid holds as many branches as the server's player, then compares their
        // IDs in order.
        ClientFixture.Until(() => list.branchGridList.DataProvider != null && list.branchGridList.DataProvider.Count == seed.Count, 30);
        Assert.Equal(seed, list.branchGridList.DataProvider.Cast<BranchData>().Select(b => b.m_BranchID));
        Assert.True(ModuleBase<BranchModule>.Instance.CheckStageIsClear(501));
        Assert.False(ModuleBase<BranchModule>.Instance.CheckStageIsClear(502));

        Program.Click("branchGridList/Item0");
        ClientFixture.Until(() => UI.CurrentPage == UIName.BranchStage, 30);
        var stage = (BranchStagePanelController)UI.FindUI(UIName.BranchStage);
        var items = stage.branchStageListView.DataProvider.Cast<BranchStageItem>().ToList();
        Assert.Equal(new[] { 501, 502, 503 }, items.Select(x => x.StageID));
        // Stage 501 is cleared, so 502 opens; 503 stays locked behind the uncleared 502.
        Assert.Equal(new[] { true, true, false }, items.Select(x => x.Opened));
        Program.Click("branchStageListView/Item2");
        ClientFixture.Wait(1);
        // Clicking the locked stage keeps the page.
        Assert.Equal(UIName.BranchStage, UI.CurrentPage);
    }

    [Fact]
    public void StoryReviewMarksTheStagesAlreadyPlayed()
    {
        // Branch 1's data is passed to the page as its open data.
        Open<BranchStagePanelController>(UIName.BranchStage, ModuleBase<BranchModule>.Instance.GetBranchDataById(1));
        Program.Click("storyReviewButton");
        ClientFixture.Wait(1);
        Assert.True(ModuleBase<BranchModule>.Instance.ReviewStory);
        // The first stage carries the review mark and the second has none.
        Assert.NotNull(Program.Find("branchStageListView/Item0/StoryReviewMark(Clone)"));
        Assert.Null(Program.Find("branchStageListView/Item1/StoryReviewMark(Clone)"));
        Program.Click("branchStageListView/Item0");
        ClientFixture.Wait(1);
        // In review mode a click on a stage leaves the page in place.
        Assert.Equal(UIName.BranchStage, UI.CurrentPage);
    }
}
