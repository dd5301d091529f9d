/*
 * Tests the territory screens on the logged-in client: the tests open pages through Screens,
 * change gold, items or player values on the client and on the stub server, and then check the
 * upgrade button state, the server's records and the messages shown. CanUpgrade reopens the
 * upgrade page for one facility type and reads whether its button is enabled, so each check sees a
 * page built from the current values. The trade test drives the main page's banner to a given
 * entry, and the age check goes through its three ranges in order.
 */
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The territory and economy screens on the logged-in client: facility upgrades, the trades and the
/// age check before the diamond store.
/// </summary>
public class TerritoryTests : IClassFixture<ClientFixture>
{
    readonly ClientFixture client;

    public TerritoryTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Screens.UI; } }

    static PlayerInfo Info { get { return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData; } }

    /// <summary>
    /// The count of the item the player owns, as the client's item module reports it.
    /// </summary>
    static int Held(int itemId) { return ModuleBase<ItemModule>.Instance.GetItemOwnNum(itemId); }

    static bool CanUpgrade(FacilityType type)
    {
        return Screens.Open<FacilityUpgradeController>(UIName.UpgradeFacility, type).upgradeBtn.isEnabled;
    }

    [Fact]
    public void TheUpgradeButtonNeedsLevelGoldAndMaterialsAndAnUpgradeRaisesTheLevel()
    {
        GameServer.Player player = client.Server.State.Players[0];
        var lab = Screens.Open<DevelopUIController>(UIName.DevelopLab);
        // A temporary facility button is given the workshop type and the lab, sent OnClick through
        // UICamera.Notify, and then destroyed, so the lab's own handler opens the upgrade page.
        var button = new GameObject("Workshop").AddComponent<DevelopFacilityData>();
        button.type = (int)FacilityType.WORKSHOP1;
        button.developUIController = lab;
        UICamera.Notify(button.gameObject, "OnClick", null);
        Object.Destroy(button.gameObject);
        ClientFixture.Until(() => UI.CurrentPage == UIName.UpgradeFacility && UI.FindUI(UIName.UpgradeFacility).IsOpened, 10);
        var upgrade = (FacilityUpgradeController)UI.FindUI(UIName.UpgradeFacility);
        Assert.True(upgrade.upgradeBtn.isEnabled);

        int gold = Info.Gold;
        // 999 gold is one short of the 1000 the upgrade costs below, so the button turns off; the
        // real gold is restored right after.
        Screens.SetGold(player, 999);
        Assert.False(CanUpgrade(FacilityType.WORKSHOP1));
        Screens.SetGold(player, gold);
        var stacks = ModuleBase<ItemModule>.Instance.ItemList.Where(i => i.ItemID == 2).ToDictionary(i => i, i => i.StackNum);
        // Every stack of item 2 is emptied and afterwards set back to its saved count, which shows
        // the button also needs that item.
        foreach (BackpackItem item in stacks.Keys) item.UpdateStackNum(0);
        Assert.False(CanUpgrade(FacilityType.WORKSHOP1));
        foreach (var stack in stacks) stack.Key.UpdateStackNum(stack.Value);
        // The lab's next level needs player level 20.
        Assert.False(CanUpgrade(FacilityType.EQUIPEMENT_LAB));

        int materials = Held(5100002);
        Assert.True(CanUpgrade(FacilityType.WORKSHOP1));
        Program.Click("Panel - UpgradeFacility(Clone)/upgradeBtn");
        ClientFixture.Until(() => ModuleBase<TerritoryModule>.Instance.FindFacility(FacilityType.WORKSHOP1).Level == 2, 30);
        // The server holds the workshop's new level 2 under key 6.
        Assert.Equal(2, player.Facilities["6"]);
        Assert.Equal(gold - 1000, player.Info.Gold);
        // The upgrade cost 1000 gold and 2 of item 5100002.
        Assert.Equal(materials - 2, Held(5100002));
        // The workshop's new level lists what it makes; level 2 waits for the lab's level 2.
        var unlocked = (FacilityUpgradeList)UI.FindUI(UIName.FacilityUpgradeList);
        ClientFixture.Until(() => unlocked.IsOpened, 10);
        Assert.Equal(new[] { 11, 12 }, unlocked.FacilityList.DataProvider.Cast<WorkshopItem>().Select(w => w.itemDataRef.n_ID));
        UI.Close(unlocked, false);
        Assert.False(CanUpgrade(FacilityType.WORKSHOP1));
    }

    [Fact]
    public void TheBannerOpensTheTradesAndOnlyATradeThePlayerCanPayIsSent()
    {
        GameServer.Player player = client.Server.State.Players[0];
        player.Info.FreeDiamond = Info.FreeDiamond = 0;
        // Diamonds of every kind are set to 0 on both sides.
        player.Info.DiamondIOS = Info.DiamondIOS = player.Info.DiamondAndroid = Info.DiamondAndroid = 0;
        Screens.Open<MainController>(UIName.Main);
        var banner = Program.Find("Panel - Main(Clone)/banner").GetComponent<UIImageBanner>();
        // Waits until the banner has loaded its third image before it is moved.
        ClientFixture.Until(() => banner.getImageObj(2) != null, 30);
        // Each poll moves the banner one step while it is still and not on the entry whose value
        // is 192, and ends once it rests on that entry, so a slide in progress is waited out.
        ClientFixture.Until(() => { if (!banner.IsMoving && banner.getImageObj(banner.getImageIdx()).bannerInfo.Val != "192") banner.Next(); return !banner.IsMoving && banner.getImageObj(banner.getImageIdx()).bannerInfo.Val == "192"; }, 10);
        Program.Click("Panel - Main(Clone)/bannerEventListener");
        ClientFixture.Until(() => UI.CurrentPage == UIName.Transaction && !UI.FindUI(UIName.Transaction).IsTransiting, 30);
        TransactionItemRenderer[] rows = Program.Find("Panel - Transaction(Clone)/listView").GetComponentsInChildren<TransactionItemRenderer>();
        // Trade 1 is the one that can be paid and trade 2 the one that cannot.
        TransactionItemRenderer paid = rows.First(r => ((TransactionCacheData)r.Data).m_ID == 1), unpaid = rows.First(r => ((TransactionCacheData)r.Data).m_ID == 2);

        int materials = Held(5100002), weapons = Held(5100011);
        Program.Click("Panel - Transaction(Clone)/listView/" + paid.name + "/ExchangeButton");
        ClientFixture.Until(() => UI.FindUI(UIName.TransactionSuccess).IsOpened, 30);
        // Trade 1 took 2 of item 5100002 and gave 1 of item 5100011.
        Assert.Equal(materials - 2, Held(5100002));
        Assert.Equal(weapons + 1, Held(5100011));
        UI.Close(UIName.TransactionSuccess, false);
        // The row is looked up again after the popup closes, so the check reads it as the list
        // shows it after the exchange.
        unpaid = Program.Find("Panel - Transaction(Clone)/listView").GetComponentsInChildren<TransactionItemRenderer>().First(r => ((TransactionCacheData)r.Data).m_ID == 2);

        // Its button is off; a press that reaches it anyway shows 962 and sends nothing.
        Assert.False(unpaid.ExchangeButton.isEnabled);
        // Running the onClick delegates directly reaches the handler even though the button is
        // disabled.
        EventDelegate.Execute(unpaid.ExchangeButton.onClick);
        Assert.True(Screens.Message(ConstDataUtil.GetUIText(962)));
        Assert.False(Singleton<GameServerService>.Instance.IsRunning);
        // The server's exchange count for group 2 stays at 0.
        Assert.Equal(0, player.Transactions.Find(t => t.m_iTransactionGroupID == 2).m_iExchangedTimes);
    }

    [Fact]
    public void TheDiamondButtonOpensTheAgeCheckWhoseRangesAskAsTheCodeSays()
    {
        Screens.Open<MainController>(UIName.Main);
        UIView age = UI.FindUI(UIName.AgeRequirement);
        Program.Click("Panel - InfoBar/diamondGroup");
        ClientFixture.Until(() => age.IsOpened, 10);
        Program.Click("range1Btn");
        // range1 asks with UI text 976, and the store's diamond limit becomes variable 262.
        Assert.True(Screens.Message(ConstDataUtil.GetUIText(976)));
        Assert.Equal(ConstDataUtil.GetIVariable(262), ModuleBase<PayStoreModule>.Instance.DiamondLimit);
        // The message box's second button closes both the box and the age page, as the wait shows.
        Program.Click("Panel - CheckBox(Clone)/Button - 1");
        ClientFixture.Until(() => !age.IsOpened, 10);

        // With monthly consumption at variable 263, range2 answers with UI text 980; consumption
        // is reset to 0 afterwards.
        Info.MonthConsumption = ConstDataUtil.GetIVariable(263);
        Program.Click("Panel - InfoBar/diamondGroup");
        ClientFixture.Until(() => age.IsOpened, 10);
        Program.Click("range2Btn");
        Assert.True(Screens.Message(ConstDataUtil.GetUIText(980)));
        Info.MonthConsumption = 0;

        // range3 goes straight to the store, sets the limit to -1 and closes the age page.
        Program.Click("range3Btn");
        ClientFixture.Until(() => UI.CurrentPage == UIName.PayStore, 10);
        Assert.Equal(-1, ModuleBase<PayStoreModule>.Instance.DiamondLimit);
        Assert.False(age.IsOpened);
    }
}
