/*
 * Drives the backpack screens of the logged-in client by clicking named objects, then checks both
 * the client's ItemModule and the in-process server's player. The four tests share one player
 * through the class fixture, so each works on its own item UIDs (2201, 2001, 2203 with 2202, 2204
 * with 2101). FromMenu goes back to the lobby before each screen. Screens.Open waits for running
 * requests and page transitions before opening a page.
 */
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The backpack screens on the logged-in client: the item list in its modes, the equipment check,
/// the lock, and selling (ItemModule, the sell screen and the quantity picker).
/// </summary>
public class ItemTests : IClassFixture<ClientFixture>
{
    readonly ClientFixture client;

    public ItemTests(ClientFixture client) { this.client = client; }

    static ItemModule Items { get { return ModuleBase<ItemModule>.Instance; } }

    static BackpackItem Item(long uid) { return Items.FindItemByUID(uid); }

    /// <summary>The renderer of an item in a shown item list.</summary>
    static BackpackItemRenderer Renderer(string view, BackpackItem item)
    {
        // First throws if no renderer on the view holds the item, which fails the test at once.
        return Program.Find(view).GetComponentsInChildren<BackpackItemRenderer>().First(r => r.Data == item);
    }

    /// <summary>An entry of the item menu (0 the backpack, 1 selling), reached from the lobby's backpack button.</summary>
    static T FromMenu<T>(int entry, UIName page) where T : UIView
    {
        Screens.Open<MainController>(UIName.Main);
        Program.Click("Panel - MenuBar/backpackBtn");
        // Waits for the menu to finish showing before clicking its entry.
        ClientFixture.Until(() => Screens.UI.CurrentPage == UIName.ItemFuncList && !Screens.UI.FindUI(UIName.ItemFuncList).IsTransiting, 10);
        Program.Click("Panel - ItemFuncList(Clone)/listView/Item" + entry);
        T view = (T)Screens.UI.FindUI(page);
        ClientFixture.Until(() => Screens.UI.CurrentPage == page && view.IsOpened && !view.IsTransiting, 10);
        return view;
    }

    [Fact]
    public void TheWeaponSlotListsTheWeaponsAndTheCheckEquipsTheChosenOne()
    {
        CardItem card = ModuleBase<CardModule>.Instance.FindCardByUID(1001);
        var detail = Screens.Open<CardDetailPanelController>(UIName.MyCardDetail, card);
        // The slot index is the weapon entry's position in the card's equipment array, and it
        // names the child to click.
        int slot = System.Array.FindIndex(detail.equipment, e => e.Type == ItemType.WEAPON);
        Program.Click("Panel - MyCardDetail(Clone)/equipment[" + slot + "]");
        ClientFixture.Until(() => Screens.UI.CurrentPage == UIName.ItemList, 30);
        var list = (ItemPanelController)Screens.UI.FindUI(UIName.ItemList);
        // The expected list keeps backpack order, and the shown list is sorted into that same
        // order, so the check ignores how the screen orders it.
        List<BackpackItem> weapons = Items.ItemList.Where(i => (i.Type & ItemType.WEAPON) != 0).ToList();
        ClientFixture.Until(() => !list.IsTransiting && weapons.SequenceEqual(list.ItemSelectorView.DataProvider.Cast<BackpackItem>().OrderBy(i => Items.ItemList.IndexOf(i))), 10);

        BackpackItem weapon = Item(2201);
        Renderer("ItemSelectorView", weapon).OnClick();
        var check = (EqCheckPanel)Screens.UI.FindUI(UIName.EquipmentCheck);
        ClientFixture.Until(() => check.IsOpened, 10);
        Assert.Same(weapon, check.checkPanel.m_RefData.m_ItemTo);
        Program.Click("Panel - EquipmentCheck(Clone)/checkPanel/m_BtnOK");
        // The card's Weapon holds a full ID, and modulo 100000 leaves the item ID (e.g. 300017 %
        // 100000 = 17). The equipped weapon also leaves the backpack.
        ClientFixture.Until(() => card.Weapon % 100000 == weapon.ItemID && Item(2201) == null, 30);
        Assert.False(check.IsOpened);
    }

    [Fact]
    public void ALockedItemStaysLockedAfterLeavingTheList()
    {
        BackpackItem item = Item(2001);
        FromMenu<ItemPanelController>(0, UIName.ItemList);
        Program.Click("ItemSelectorView/" + Renderer("ItemSelectorView", item).name + "/ItemLockGameObject");
        Assert.True(item.IsLock);
        Screens.Open<MainController>(UIName.Main);
        // Clears the client's flag by hand and runs Startup again. The lock comes back, so it is
        // held beyond this item object.
        item.UpdateLock(false);
        Items.Startup();
        Assert.True(item.IsLock);

        FromMenu<ItemPanelController>(0, UIName.ItemList);
        // A second click on the same icon unlocks the item, and after Startup it stays unlocked.
        Program.Click("ItemSelectorView/" + Renderer("ItemSelectorView", item).name + "/ItemLockGameObject");
        Screens.Open<MainController>(UIName.Main);
        Items.Startup();
        Assert.False(item.IsLock);
    }

    [Fact]
    public void SellingTakesTheItemsAndPaysPriceTimesCount()
    {
        GameServer.Player player = client.Server.State.Players[0];
        BackpackItem stack = Item(2203), ring = Item(2202);
        // left is what the stack keeps after selling 2; e.g. a StackNum of 5 leaves 3.
        int gold = player.Info.Gold, left = stack.StackNum - 2;
        stack.SellStack = 2;
        ring.SellStack = 1;
        Items.SellListItem(new List<BackpackItem> { stack, ring });
        ClientFixture.Until(() => Item(2202) == null && stack.StackNum == left, 30);
        // The gain is price times SellStack per item: with Price 10 for the stack and 30 for the
        // ring it is 2 * 10 + 30 = 50.
        Assert.Equal(gold + 2 * stack.Price + ring.Price, player.Info.Gold);
        // After the answer, the client's gold must match the server's.
        Assert.Equal(player.Info.Gold, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold);
    }

    [Fact]
    public void TheSellScreenSettlesOnlyASelectionAndHoldsTheQuantityAtTheStack()
    {
        GameServer.Player player = client.Server.State.Players[0];
        BackpackItem stack = Item(2204);
        Items.UpdateItemLock(2101, true);
        var sold = FromMenu<ItemSoldController>(1, UIName.ItemSold);
        Program.Click("ItemSelectorView/" + Renderer("ItemSelectorView", Item(2101)).name);
        // The sell screen's lock icon takes no touch: a locked item stays locked.
        Program.Click("ItemSelectorView/" + Renderer("ItemSelectorView", Item(2101)).name + "/ItemLockGameObject");
        Assert.True(Item(2101).IsLock);
        // Only the locked item is selected, so settling opens no confirm view.
        Program.Click("settleAccountButton");
        Assert.False(sold.confirmSoldViewOneItem.gameObject.activeSelf);

        Program.Click("ItemSelectorView/" + Renderer("ItemSelectorView", stack).name);
        var pop = (CheckPopController)Screens.UI.FindUI(UIName.CheckPopController);
        ClientFixture.Until(() => pop.IsOpened, 10);
        // 99 is above the stack size; the frames after setting the text let the picker clamp it to
        // StackNum.
        pop.numberInput.value = "99";
        ClientFixture.Wait(0.2f);
        Assert.Equal(stack.StackNum, pop.GetSelectNum());
        Program.Click("Panel - CheckPopController(Clone)/OkButton");
        Assert.Equal(stack.StackNum, stack.SellStack);
        Assert.Equal((stack.Price * stack.StackNum).ToString(), sold.sellPriceLabel.text);

        int gold = player.Info.Gold, price = stack.Price * stack.StackNum;
        Program.Click("settleAccountButton");
        // With a sellable selection, the settle button opens the one-item confirm view, and the
        // sale goes through its button.
        ClientFixture.Until(() => sold.confirmSoldViewOneItem.IsOpened && !sold.confirmSoldViewOneItem.IsTransiting, 10);
        Program.Click("confirmSoldViewOneItem/confirmSoldButton");
        ClientFixture.Until(() => Item(2204) == null, 30);
        Assert.Equal(gold + price, player.Info.Gold);
    }
}

/// <summary>Opening pages and reading messages on the logged-in client, for the item, territory and reward tests.</summary>
static class Screens
{
    public static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    /// <summary>Once no request is running and the page shown has shown, opens the page and runs frames until it has shown.</summary>
    public static T Open<T>(UIName name, object data = null) where T : UIView
    {
        UIView current = UI.FindUI(UI.CurrentPage, false);
        // Waits for any running request and the current page's transition, then a few more frames.
        // Only then are the notice board and message box closed, since they could cover the new
        // page.
        ClientFixture.Until(() => !Singleton<GameServerService>.Instance.IsRunning && (current == null || !current.IsTransiting), 30);
        ClientFixture.Wait(0.2f);
        UI.Close(UIName.Bulletin, false);
        UI.Close(UIName.CheckBox, false);
        UI.OpenNewPage(name, data);
        T view = (T)UI.FindUI(name);
        ClientFixture.Until(() => view.IsOpened && !view.IsTransiting, 30);
        return view;
    }

    public static bool Message(string text)
    {
        var box = (MessageBoxController)UI.FindUI(UIName.CheckBox);
        // True only while the message box is open with exactly this text.
        return box.IsOpened && box.MessageField.text == text;
    }

    /// <summary>The player's gold on the server and in the client alike.</summary>
    public static void SetGold(GameServer.Player player, int gold)
    {
        // Setting both sides keeps the client's gold equal to the server's without a request.
        player.Info.Gold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold = gold;
    }
}
