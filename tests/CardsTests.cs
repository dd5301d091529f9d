using System.Collections.Generic;
using System.Linq;
using BaseConst;
using DivinaMProtocol;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;
using DivinaMProtocol.House;
using UnityEngine;
using Xunit;

/// <summary>
/// Cards, card growth, the gallery and the parties, through the client's modules and views against
/// the server stand-in. Each test works on seed cards of its own (uids 1001-1012).
/// </summary>
public class CardsTests : IClassFixture<ClientFixture>
{
    /// <summary>
    /// Shared by every test in this class, so state left behind by one test is visible to the next.
    /// </summary>
    readonly ClientFixture client;

    public CardsTests(ClientFixture client) { this.client = client; }

    static CardModule Cards { get { return ModuleBase<CardModule>.Instance; } }

    static PartyModule Parties { get { return ModuleBase<PartyModule>.Instance; } }

    /// <summary>
    /// The tests compare this record with the client's PlayerInfoData and card list, so it serves
    /// as the server's copy of the logged-in player.
    /// </summary>
    GameServer.Player Server { get { return client.Server.State.Players[0]; } }

    /// <summary>
    /// Gives null once the server no longer holds the uid, which is how sales, fusions and evolves
    /// are shown to have removed a card.
    /// </summary>
    CardInfo ServerCard(long uid) { return Server.Cards.Find(c => c.m_iUniqueID == uid); }

    /// <summary>
    /// Waits until the GameServerService has no request running, then closes any message box that
    /// is still open, so that MessageShown sees only messages raised after this point.
    /// </summary>
    static void Idle()
    {
        ClientFixture.Until(() => !Singleton<GameServerService>.Instance.IsRunning, 30);
        Singleton<UIManager>.Instance.Close(UIName.CheckBox, false);
    }

    /// <summary>
    /// True only while the check box is open and shows exactly this text.
    /// </summary>
    static bool MessageShown(string text)
    {
        var box = (MessageBoxController)Singleton<UIManager>.Instance.FindUI(UIName.CheckBox);
        return box.IsOpened && box.MessageField.text == text;
    }

    [Fact]
    public void TheCardListHoldsTheSeedsCardsAndADetailShowsLevelStatsAndSkills()
    {
        Idle();
        // Both uid lists are sorted before the comparison, so their order does not matter, but
        // their counts and any duplicates still must match.
        Assert.Equal(Server.Cards.Select(c => c.m_iUniqueID).OrderBy(uid => uid), Cards.CardList.Select(c => c.UniqueID).OrderBy(uid => uid));
        Assert.Equal(ConstDataUtil.GetIVariable("BASIC_ROLEBOX"), Cards.MaxCardNum);
        CardItem card = Cards.FindCardByUID(1005);
        Singleton<UIManager>.Instance.OpenNewPage(UIName.MyCardDetail, card);
        var detail = (CardDetailPanelController)Singleton<UIManager>.Instance.FindUI(UIName.MyCardDetail);
        // The labels are read only once the page is open and its transition has ended.
        ClientFixture.Until(() => detail.IsOpened && !detail.IsTransiting, 30);
        // The level label reads as current level, a slash, then max level: a card at level 5 of 30
        // shows "5/30".
        Assert.Equal(card.Level + "/" + card.MaxLevel, detail.labelLevel.text);
        Assert.Equal(card.Attack.ToString(), detail.labelAttack.text);
        Assert.Equal(300001, detail.leaderSkill1.SkillID);
        Assert.Equal(300002, detail.leaderSkill2.SkillID);
        // Goes back to the lobby page, so the next test does not start on the detail page.
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Main);
    }

    [Fact]
    public void ALockIsKeptInTheLocalDataWhenSaved()
    {
        Cards.CommandLockCard(1001, true);
        Cards.CommandSaveCardStatus();
        Assert.True(Cards.FindCardByUID(1001).CardProtected);
        // The saved lock is keyed by the uid as a string.
        Assert.True(ModuleBase<PlayerDataModule>.Instance.LocalData.CardLockStatus["1001"]);
        Cards.CommandLockCard(1001, false);
        Cards.CommandSaveCardStatus();
        // Unlocking and saving removes the key rather than storing false.
        Assert.False(ModuleBase<PlayerDataModule>.Instance.LocalData.CardLockStatus.ContainsKey("1001"));
    }

    [Fact]
    public void ALockIsStoredWhenTheApplicationPauses()
    {
        Idle();
        Cards.CommandLockCard(1001, true);
        // The pause message makes the game write its local data to storage, and the next line
        // reads that data back under the key "PlayerLocalData" followed by the invite code.
        Object.FindObjectOfType<GameSystem>().SendMessage("OnApplicationPause", true);
        var stored = LocalDataUtil.Load<PlayerLocalData>("PlayerLocalData" + ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode);
        Assert.True(stored.CardLockStatus["1001"]);
        // The lock is undone and saved again, so card 1001 is not left locked for the other tests.
        Cards.CommandLockCard(1001, false);
        Cards.CommandSaveCardStatus();
    }

    [Fact]
    public void SellingTwoCardsRemovesThemAndRaisesGoldByTheirPrice()
    {
        Idle();
        List<CardItem> sold = new List<CardItem> { Cards.FindCardByUID(1006), Cards.FindCardByUID(1007) };
        int gold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold;
        // An empty sale is sent first. The gold check below waits for exactly the two cards'
        // prices, so any gold paid for the empty sale would keep it from matching.
        Cards.CommandSell(new List<CardItem>());
        Cards.CommandSell(sold);
        ClientFixture.Until(() => Cards.FindCardByUID(1006) == null && Cards.FindCardByUID(1007) == null, 30);
        Assert.Null(ServerCard(1006));
        // With 5000 gold and prices of 100 and 150, this waits for 5250.
        ClientFixture.Until(() => ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold == gold + sold.Sum(c => c.Price), 30);
        Assert.Equal(Server.Info.Gold, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold);
    }

    /// <summary>A card of the warning's intensity is listed in the high-level warning, whose confirm goes on with the sale.</summary>
    [Fact]
    public void TheHighLevelWarningListsTheCardAndItsConfirmGoesOn()
    {
        Idle();
        // The card is built locally and has no uid in the player's list.
        CardItem card = CardItem.CreateCardItem(new CardInfo { m_iCardID = 200011 });
        // The seed card 1002 is not flagged, so only the built card comes back.
        Assert.Equal(new[] { card }, DNMTools.FindWarningCardOrItem(new List<CardItem> { card, Cards.FindCardByUID(1002) }));
        bool confirmed = false;
        var data = new HighLevelCardOrItemWarningSubPanelController.Data { ResultListData = new List<object> { card }, OnConfirmButtonClicked = view => confirmed = true };
        Singleton<UIManager>.Instance.Popup(UIName.HighLevelCardOrItemWarning, data);
        var warning = (HighLevelCardOrItemWarningPanelController)Singleton<UIManager>.Instance.FindUI(UIName.HighLevelCardOrItemWarning);
        // The popup is ready once one of its row labels shows the card's name.
        ClientFixture.Until(() => warning.UIViewOneItem.GetComponentsInChildren<UILabel>().Any(l => l.text == ConstDataUtil.GetCardName(200011)), 30);
        Program.Click("UIViewOneItem/ConfirmButton");
        ClientFixture.Until(() => confirmed, 30);
        // A drag script that the shared row prefab carries already stays after the close.
        GameObject row = warning.UIViewOneItem.GetComponent<HighLevelCardOrItemWarningSubPanelController>().ResultUIList.itemRendererPrefab;
        row.AddComponent<UIDragScrollView>();
        confirmed = false;
        Singleton<UIManager>.Instance.Popup(UIName.HighLevelCardOrItemWarning, data);
        ClientFixture.Until(() => Program.Find("UIViewOneItem/ConfirmButton") != null, 30);
        Program.Click("UIViewOneItem/ConfirmButton");
        ClientFixture.Until(() => confirmed, 30);
        Assert.NotNull(row.GetComponent<UIDragScrollView>());
        // Passing true allows the script to be destroyed on the prefab asset itself, so later
        // popups do not inherit it.
        Object.DestroyImmediate(row.GetComponent<UIDragScrollView>(), true);
    }

    [Fact]
    public void EquippingAnItemMovesItFromTheBackpackToTheCard()
    {
        Idle();
        CardItem card = Cards.FindCardByUID(1011);
        // Default marks "no answer yet" for the wait below.
        Response_Result result = Response_Result.Default;
        Cards.CommandEquip(card, ModuleBase<ItemModule>.Instance.FindItemByUID(2102), r => result = r);
        ClientFixture.Until(() => result != Response_Result.Default, 30);
        Assert.Equal(Response_Result.success_Equip, result);
        // Item 2102 is of item id 5100102 and goes to the head slot. After that it leaves the
        // backpack.
        Assert.Equal(5100102, card.Head);
        Assert.Null(ModuleBase<ItemModule>.Instance.FindItemByUID(2102));
    }

    [Fact]
    public void AutoEquipPutsOnTheStrongerWeapon()
    {
        Idle();
        CardItem card = Cards.FindCardByUID(1005);
        Response_Result result = Response_Result.Default;
        Cards.AutoMountEquipment(card, r => result = r);
        ClientFixture.Until(() => result != Response_Result.Default, 30);
        Assert.Equal(Response_Result.success_AutoEquipItems, result);
        // The new weapon is checked on both the client card and the server card.
        Assert.Equal(5100103, card.Weapon);
        Assert.Equal(5100103, ServerCard(1005).m_iSlotWeapon);
    }

    [Fact]
    public void ASupportCardIsSetAndRemoved()
    {
        Idle();
        CardItem main = Cards.FindCardByUID(1005), cheer = Cards.FindCardByUID(1004);
        // Answer waits for the response to the request sent through the callback. Both sides are
        // cast to int so that the two values can be compared.
        Assert.Equal((int)Response_Result.success_Card, (int)ClientFixture.Answer<CheerCardRes>(cb => Cards.SendCommand(new CheerCardReq { MainCardUid = 1005, CheerCardUid = 1004 }, cb)).iResultValue);
        Assert.Equal(1004, main.CheerCardUid);
        Assert.True(Cards.IsCardCheered(cheer));
        // A support uid of 0 clears the support card.
        ClientFixture.Answer<CheerCardRes>(cb => Cards.SendCommand(new CheerCardReq { MainCardUid = 1005, CheerCardUid = 0 }, cb));
        Assert.Equal(0, main.CheerCardUid);
        Assert.False(Cards.IsCardCheered(cheer));
    }

    /// <summary>The first card picked for sale is numbered 1; a helper pick taken back leaves Confirm disabled.</summary>
    [Fact]
    public void TheCardListNumbersPicksFromOneAndATakenBackHelperPickDisablesConfirm()
    {
        // Picks the first rendered card that is neither the helper card nor uid 1001, which
        // another test makes the helper.
        System.Func<CardListPanelController, CardItemRenderer> free = list => list.CardSelectorView.GetComponentsInChildren<CardItemRenderer>().First(r => r.Data is CardItem c && !c.IsPlayerAgent() && c.UniqueID != 1001);
        var sell = Screens.Open<CardListPanelController>(UIName.CardList, new CardPanelOption { Type = CardListType.Sell });
        CardItemRenderer picked = free(sell);
        picked.OnClick();
        // The selection number appears after the click. The first pick is numbered "1".
        ClientFixture.Until(() => picked.selectionNumberController.gameObject.activeSelf, 10);
        Assert.Equal("1", picked.selectionNumberController.numberLabel.text);

        // This list allows a single pick, so clicking the same card a second time takes the pick
        // back.
        var agent = Screens.Open<CardListPanelController>(UIName.CardList, new CardPanelOption { Type = CardListType.Agent, MaxSelectedNum = 1, isShowAgent = true });
        picked = free(agent);
        picked.OnClick();
        Assert.True(agent.ConfirmBtn.isEnabled);
        picked.OnClick();
        Assert.Empty(agent.CardSelectorView.SelectedList);
        Assert.False(agent.ConfirmBtn.isEnabled);
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Main);
    }

    [Fact]
    public void TheHelperCardIsSetAndCannotBeSold()
    {
        Idle();
        bool done = false;
        ModuleBase<SocialModule>.Instance.SetAgentCard(1001, () => done = true);
        ClientFixture.Until(() => done, 30);
        // The helper flag is checked on the client, and the helper uid on the server.
        Assert.True(Cards.FindCardByUID(1001).IsPlayerAgent());
        Assert.Equal(1001, Server.Info.AgentUID);
        Cards.CommandSell(new List<CardItem> { Cards.FindCardByUID(1001) });
        // Selling the helper is refused with the CANT_TRADE_OUTFIT message, and the server still
        // holds the card.
        ClientFixture.Until(() => MessageShown(ConstDataUtil.GetMessage((int)UIConst.CANT_TRADE_OUTFIT)), 30);
        Assert.NotNull(ServerCard(1001));
        Singleton<UIManager>.Instance.Close(UIName.CheckBox, false);
    }

    [Fact]
    public void FusionRaisesTheTargetsExperienceAndTheMaterialsLeave()
    {
        Idle();
        CardItem target = Cards.FindCardByUID(1003);
        int exp = target.Exp;
        var materials = new List<CardItem> { Cards.FindCardByUID(1008), Cards.FindCardByUID(1009) };
        // The expected gain is the sum of the materials' FusionExp: 40 and 60 give the target's
        // old experience plus 100.
        int gain = materials.Sum(c => c.FusionExp);
        bool? success = null;
        System.Action<bool, float> handler = (ok, multiply) => success = ok;
        Cards.OnCardFusionComplete += handler;
        // The call with no materials must not end in a failed completion, because the first
        // completion the handler sees is the one asserted.
        Cards.CommandUpgrade(target, new List<CardItem>());
        Cards.CommandUpgrade(target, materials);
        ClientFixture.Until(() => success != null, 30);
        // The handler is removed, so that later fusions do not write into this test's local.
        Cards.OnCardFusionComplete -= handler;
        Assert.True(success);
        Assert.Equal(exp + gain, target.Exp);
        Assert.Null(Cards.FindCardByUID(1008));
        Assert.Null(ServerCard(1009));
    }

    [Fact]
    public void EvolveRaisesTheRareAndNeedsAMaterial()
    {
        Idle();
        CardItem target = Cards.FindCardByUID(1012);
        bool? success = null;
        Cards.CommandEvolve(target, new List<CardItem>(), ok => success = ok);
        // With no material the callback runs at once with false, and the NEED_SELECT_CARD message
        // is shown without waiting for the server.
        Assert.False(success);
        Assert.True(MessageShown(ConstDataUtil.GetMessage((int)UIConst.NEED_SELECT_CARD)));
        // Closes that message before the real evolve.
        Idle();
        success = null;
        Cards.CommandEvolve(target, new List<CardItem> { Cards.FindCardByUID(1010) }, ok => success = ok);
        ClientFixture.Until(() => success != null, 30);
        Assert.True(success);
        Assert.Equal(2, target.Rare);
        Assert.Null(Cards.FindCardByUID(1010));
    }

    [Fact]
    public void StrengthenSpendsTheStonesForEnhanceExperience()
    {
        Idle();
        CardItem target = Cards.FindCardByUID(1012);
        int exp = target.GetEnhanceAtkExp();
        byte? result = null;
        System.Action<byte> handler = r => result = r;
        Cards.OnCardEnhanceComplete += handler;
        // Two stones from stack 2104 are spent for the attack enhance, which is expected to add
        // 200 enhance experience. The stack then holds 3, so it held 5 before.
        Cards.CommandEnhance(target, new List<TradeItemInfo> { new TradeItemInfo { m_iItemUniqueID = 2104, m_iItemID = 5100104, m_iAmount = 2 } }, CardEnhanceType.ATK);
        ClientFixture.Until(() => result != null, 30);
        Cards.OnCardEnhanceComplete -= handler;
        Assert.Equal((byte)EnhanceSuccessType.GOOD, result);
        Assert.Equal(exp + 200, target.GetEnhanceAtkExp());
        Assert.Equal(3, ModuleBase<ItemModule>.Instance.FindItemByUID(2104).StackNum);
    }

    [Fact]
    public void OnlyTheChangedPartyIsSentAndThePVPPartyMoves()
    {
        Idle();
        // The backup is taken before the change, so the update sends only the party that differs
        // from it. The untouched party 0 is checked on the server to prove this.
        Parties.BackupParty();
        Parties.FindPartyByGroup(1).ChangeMember(1, 1011);
        Parties.SendUpdateAllPartyCommand();
        ClientFixture.Until(() => Server.Parties.Find(p => p.PartyGroup == 1).Members[1] == 1011, 30);
        Assert.Equal(new List<long> { 1001, 1002, 0, 0 }, Server.Parties.Find(p => p.PartyGroup == 0).Members);
        ClientFixture.Answer<ChangePVPPartyRes>(cb => Parties.SendCommand(new ChangePVPPartyReq { GroupIndex = 1 }, cb));
        Assert.Equal(1, Parties.SelectedPVPIndex);
        // The PVP party is moved back to group 0, so later tests see it as before.
        ClientFixture.Answer<ChangePVPPartyRes>(cb => Parties.SendCommand(new ChangePVPPartyReq { GroupIndex = 0 }, cb));
        Assert.Equal(0, Server.PVPPartyIndex);
    }

    /// <summary>
    /// The card list of a party pick disables a card whose cost takes the selected party past the
    /// player's max cost, unless it replaces a member whose cost then leaves.
    /// </summary>
    [Fact]
    public void APartyPickPastTheMaxCostIsDisabledUnlessItReplacesAMember()
    {
        Idle();
        PlayerInfo info = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData;
        int exp = info.Exp;
        PartyItem party = Parties.FindPartyByGroup(2);
        List<long> members = party.ListMemberUID();
        var selector = ((GameObject)Object.Instantiate(Resources.Load("Panel - CardList"))).GetComponent<CardListPanelController>().CardSelectorView;
        try
        {
            // With experience at 0, the next assertion checks that adding card 1012 then takes
            // party 2 past MaxCost.
            info.Exp = 0;
            Parties.SelectedPartyIndex = 2;
            party.UpdateMembers(new List<long> { 1003, 1005, 1004, 0 }, true);
            Assert.True(party.Cost + Cards.FindCardByUID(1012).Cost > ModuleBase<PlayerDataModule>.Instance.MaxCost);
            selector.Option = new CardSelectorOption { CheckCost = true };
            selector.DataProvider = Cards.CardList;
            selector.Invalidate(true);
            Assert.Equal(CardItemRenderer.Disable_Reason.Cost, Reason(selector, 1012));
            // Once the cost of member 1004 is left out, card 1012 fits and is no longer disabled.
            selector.ExcludeCostTarget = Cards.FindCardByUID(1004);
            selector.Invalidate(true);
            Assert.Equal(CardItemRenderer.Disable_Reason.None, Reason(selector, 1012));
        }
        finally
        {
            // Puts back the player's experience, party 2's members and the selected party, and
            // destroys the panel copy, even when an assertion fails.
            info.Exp = exp;
            party.UpdateMembers(members, true);
            Parties.SelectedPartyIndex = 0;
            Object.Destroy(selector.transform.parent.gameObject);
        }
    }

    static CardItemRenderer.Disable_Reason Reason(CardSelector selector, long uid)
    {
        // Passing true includes inactive renderers in the search.
        return selector.GetComponentsInChildren<CardItemRenderer>(true).First(r => ((CardItem)r.Data).UniqueID == uid).DisableReason;
    }

    [Fact]
    public void TheGalleryListsTheIllustrationsAndFiltersThoseThatCanBeMaterialized()
    {
        Idle();
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Gallery, true);
        var gallery = (GalleryPanelController)Singleton<UIManager>.Instance.FindUI(UIName.Gallery);
        ClientFixture.Until(() => gallery.IsOpened && !gallery.IsTransiting, 30);
        // Gallery 1 holds 2 fragments.
        Assert.Equal(2, ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(1));
        Assert.Equal(4, gallery.galleryGridList.DataProvider.Count);
        // The filter leaves 2 of the 4 illustrations: those with ids 1 and 3.
        gallery.galleryGridList.TypeFilter = GalleryListSelector.GalleryFilterType.CANBEMATERIALIZE;
        Assert.Equal(new[] { 1, 3 }, gallery.galleryGridList.DataProvider.Cast<IIIUSTRATIONS>().Select(r => r.n_ID).ToArray());
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Main);
    }
}
