/*
 * Party editing screen. PartyListController pages through PartyModule's party list and reports the
 * visible party through PartyChangedHandler, which makes it currentParty. A member tap either
 * picks the target of a leader or support swap, which Save applies, or opens the card list; the
 * chosen cards come back through OnShow and replace or clear the remembered slot. The panel also
 * sets the PVP party, shows active chemistries and flags over-cost parties. On hide it sends every
 * party to the server unless it is only leaving for the card list.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.House;
using UnityEngine;

public class PartyPanelController : UIViewContainer
{
        /// <summary>
        /// Name of the effect prefab attached under the PVP button.
        /// </summary>
        private const string PVP_EFFECT_NAME = "PVPEffect";

        public LeaderSkillDisplay LeaderSkillDisplay;

        public PartyListController PartyListView;

        public UIButton LeaderBtn;

        public UIButton SupportBtn;

        public GameObject SelectedMark;

        public UIButton PVPBtn;

        public UIButton SaveBtn;

        public UIButton CancelBtn;

        public UIButton ChemistryBtn;

        public DNMText CostField;

        public DNMText TeamField;

        public ListSelector PartyIndexSelector;

        /// <summary>
        /// Swap modes toggled by the leader and support buttons. Save, Cancel, a party change and
        /// OnShow all clear them.
        /// </summary>
        private bool isChangeLeader;

        private bool isChangeSupport;

        private PartyItem currentParty;

        private CardSlot lastCardSlot;

        /// <summary>
        /// Slot picked in a swap mode; Save exchanges it with slot 0 or slot 3.
        /// </summary>
        private CardSlot selectedMember;

        private GameObject pvpEffectObj;

        /// <summary>
        /// Chemistry IDs for the current party. UpdateInfo rebuilds the list, and UpdateButtons and
        /// the chemistry popup read it.
        /// </summary>
        private List<int> listActiveChemistries = new List<int>();

        public override string Title
        {
                get
                {
                        return ConstDataUtil.GetUIText(621);
                }
        }

        protected override void Start()
        {
                UIEventListener.Get(this.LeaderBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.ChangeLeaderHandler);
                UIEventListener.Get(this.SupportBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.ChangeSupportHandler);
                UIEventListener.Get(this.SaveBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.SaveHandler);
                UIEventListener.Get(this.CancelBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.CancelHandler);
                UIEventListener.Get(this.PVPBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.PVPClickHandler);
                UIEventListener.Get(this.ChemistryBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.ChemistryClickHandler);
                this.LeaderSkillDisplay.IndexChangedEvent += new Action<int>(this.SkillChangedHandler);
                this.PartyListView.PartySelector.ItemClickEvent += new Action<object>(this.CardMemberClickHandler);
                this.PartyListView.PartyChangedEvent += new Action<PartyItem>(this.PartyChangedHandler);
                // The PVP effect is optional; when the asset is missing, pvpEffectObj stays null
                // and UpdateButtons skips it.
                GameObject assetFromLocal = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(PVP_EFFECT_NAME), true, false);
                if (assetFromLocal != null)
                {
                        this.pvpEffectObj = DNMTools.ClonePrefabToParent(assetFromLocal, this.PVPBtn.gameObject);
                }
                base.Start();
        }

        private void SkillChangedHandler(int index)
        {
                // Index 1 of the leader skill display selects the second leader skill; any other
                // index selects the first.
                this.currentParty.UseSecondLeaderSkill = (index == 1);
        }

        private void CardMemberClickHandler(object data)
        {
                // Taps are ignored while the list is scrolling between parties.
                if (this.PartyListView.IsMovingPage)
                {
                        return;
                }
                // lastCardSlot is kept so OnShow knows which slot the card list result belongs to,
                // and so OnHide skips the server update while the list is open; a swap opens no list.
                this.lastCardSlot = (data as CardSlot);
                if (this.isChangeLeader)
                {
                        this.SelectMember(this.lastCardSlot);
                        this.lastCardSlot = null;
                }
                else if (this.isChangeSupport)
                {
                        this.SelectMember(this.lastCardSlot);
                        this.lastCardSlot = null;
                }
                else
                {
                        // The card list opens in select mode for this slot. The slot's current
                        // card is excluded from the cost check, and for any slot other than the
                        // leader at index 0 it is also passed as RemoveTarget. Cards in the main
                        // party are excluded, and the cost and cheer checks are on.
                        CardPanelOption cardPanelOption = new CardPanelOption();
                        cardPanelOption.Type = CardListType.Select;
                        if (this.lastCardSlot != null)
                        {
                                cardPanelOption.ExcludeCostTarget = this.lastCardSlot.UniqueID;
                                if (this.currentParty.MemberList.IndexOf(this.lastCardSlot) != 0)
                                {
                                        cardPanelOption.RemoveTarget = cardPanelOption.ExcludeCostTarget;
                                }
                        }
                        cardPanelOption.IsExcludeMainParty = true;
                        cardPanelOption.CheckCost = true;
                        cardPanelOption.CheckCheer = true;
                        // The card list reopens at its previous scroll position.
                        cardPanelOption.moveToTargetPosition = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition(UIName.CardList);
                        Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, cardPanelOption);
                }
        }

        protected override void OnShow(object info)
        {
                // Null info with no remembered slot is a fresh entry: the list binds to
                // PartyModule's parties, a backup is taken and the view moves to the selected
                // party.
                if (info == null && this.lastCardSlot == null)
                {
                        this.PartyListView.DataProvider = ModuleBase<PartyModule>.Instance.PartyList;
                        ModuleBase<PartyModule>.Instance.BackupParty();
                        this.PartyListView.MoveToParty((int)ModuleBase<PartyModule>.Instance.SelectedPartyIndex);
                }
                else
                {
                        // On return from the card list, exactly one card replaces the member at
                        // the remembered slot's index. Any other array length, such as an empty
                        // array, clears that slot. Info that is not a CardItem array changes no
                        // member.
                        CardItem[] selectedCards = info as CardItem[];
                        if (selectedCards != null)
                        {
                                if (selectedCards.Length == 1)
                                {
                                        int index = this.currentParty.MemberList.IndexOf(this.lastCardSlot);
                                        this.currentParty.ChangeMember(index, selectedCards[0], false);
                                }
                                else
                                {
                                        this.currentParty.CleanMember(this.lastCardSlot, false);
                                }
                        }
                        // Every return path redraws from PartyModule's SelectedParty, which also
                        // resets the swap modes.
                        this.PartyChangedHandler(ModuleBase<PartyModule>.Instance.SelectedParty);
                }
                // Cleared here so that the next OnHide sends the update.
                this.lastCardSlot = null;
                this.isChangeLeader = false;
                this.isChangeSupport = false;
        }

        protected override void OnShowLater()
        {
        }

        protected override void OnReset()
        {
                this.lastCardSlot = null;
                // With both the party and the remembered slot forgotten, the next OnShow with null
                // info takes the fresh-entry path.
                this.currentParty = null;
        }

        protected override void OnHideLater()
        {
        }

        protected override void OnHide()
        {
                if (this.lastCardSlot == null)
                {
                        // One command sends all parties, not only the one being edited.
                        ModuleBase<PartyModule>.Instance.SendUpdateAllPartyCommand();
                }
        }

        private void ChangeSupportHandler(GameObject go)
        {
                this.isChangeSupport = !this.isChangeSupport;
                // Slot 3 is the support position and is preselected as the current choice; a
                // second press turns the mode off.
                this.SelectMember(this.currentParty.MemberList[3]);
                this.UpdateButtons();
        }

        private void ChangeLeaderHandler(GameObject go)
        {
                this.isChangeLeader = !this.isChangeLeader;
                // Slot 0 is the leader position and is preselected in the same way.
                this.SelectMember(this.currentParty.MemberList[0]);
                this.UpdateButtons();
        }

        private void SaveHandler(GameObject go)
        {
                if (this.isChangeLeader)
                {
                        this.isChangeLeader = false;
                        // An empty slot cannot become leader, so the exchange with slot 0 is
                        // skipped.
                        if (!this.selectedMember.IsEmpty)
                        {
                                this.currentParty.Exchange(this.currentParty.MemberList.IndexOf(this.selectedMember), 0);
                        }
                }
                else if (this.isChangeSupport)
                {
                        this.isChangeSupport = false;
                        int memberIndex = this.currentParty.MemberList.IndexOf(this.selectedMember);
                        // The leader is never moved into the support slot, matching the check in
                        // SelectMember.
                        if (memberIndex != 0)
                        {
                                this.currentParty.Exchange(memberIndex, 3);
                        }
                }
                // UpdateInfo runs before UpdateButtons because it rebuilds the chemistry list that
                // the buttons read.
                this.UpdateInfo();
                this.UpdateButtons();
        }

        private void CancelHandler(GameObject go)
        {
                this.isChangeLeader = false;
                this.isChangeSupport = false;
                this.UpdateButtons();
        }

        private void SelectMember(CardSlot card)
        {
                // In support mode the current leader card cannot be picked. Message 742 is shown,
                // and the earlier selection remains.
                if (this.isChangeSupport && this.currentParty.Leader == card.CurrentItem)
                {
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(742));
                        return;
                }
                this.selectedMember = card;
                // Only the mark's x follows the member, converted into this panel's local space;
                // its y and z stay put.
                Vector3 memberPosition = base.cachedTransform.InverseTransformPoint(this.PartyListView.FindMemberPosition(card));
                Vector3 markPosition = this.SelectedMark.transform.localPosition;
                markPosition.x = memberPosition.x;
                this.SelectedMark.transform.localPosition = markPosition;
        }

        private void PVPClickHandler(GameObject go)
        {
                ChangePVPPartyReq protocolData = new ChangePVPPartyReq();
                // Asks the server to make the displayed party the PVP party; the buttons refresh
                // when the reply arrives.
                protocolData.GroupIndex = ModuleBase<PartyModule>.Instance.SelectedPartyIndex;
                ModuleBase<PartyModule>.Instance.SendCommand(protocolData, new Action<ServerServiceEvent>(this.ChangePVPIndexHandler));
        }

        private void ChangePVPIndexHandler(ServerServiceEvent evt)
        {
                this.UpdateButtons();
        }

        private void ChemistryClickHandler(GameObject go)
        {
                Singleton<UIManager>.Instance.Popup(UIName.Chemistry, this.listActiveChemistries, false, false, false);
        }

        private void UpdateButtons()
        {
                bool isSelecting = this.isChangeLeader || this.isChangeSupport;
                NGUITools.SetActive(this.SelectedMark, isSelecting, false);
                // The PVP button is disabled when the selected party already is the PVP party, and
                // the effect is shown exactly then.
                this.PVPBtn.isEnabled = (ModuleBase<PartyModule>.Instance.SelectedPartyIndex != ModuleBase<PartyModule>.Instance.SelectedPVPIndex);
                if (this.pvpEffectObj != null)
                {
                        this.pvpEffectObj.SetActive(!this.PVPBtn.isEnabled);
                }
                // The chemistry button is hidden when the party has no active chemistries.
                NGUITools.SetActive(this.ChemistryBtn.gameObject, this.listActiveChemistries.Count > 0);
        }

        private void PartyChangedHandler(PartyItem item)
        {
                this.currentParty = item;
                this.UpdateInfo();
                // A party change cancels any swap in progress.
                this.isChangeLeader = false;
                this.isChangeSupport = false;
                this.UpdateButtons();
        }

        private void UpdateInfo()
        {
                if (this.currentParty != null)
                {
                        this.LeaderSkillDisplay.CurrentItem = this.currentParty.Leader;
                        this.LeaderSkillDisplay.Invalidate(true);
                        this.CostField.UpdateText(new object[]
                        {
                                this.currentParty.Cost,
                                ModuleBase<PlayerDataModule>.Instance.MaxCost
                        });
                        // The team label is 1-based: GroupIndex 0 out of 5 parties is shown with
                        // the values 1 and 5.
                        this.TeamField.UpdateText(new object[]
                        {
                                this.currentParty.GroupIndex + 1,
                                ModuleBase<PartyModule>.Instance.PartyList.Count
                        });
                        // The party's position in the list becomes the module's selected index,
                        // which the PVP request and the PVP button state read.
                        ModuleBase<PartyModule>.Instance.SelectedPartyIndex = (byte)this.PartyListView.DataProvider.IndexOf(this.currentParty);
                        List<int> cardIds = new List<int>();
                        // Only slots whose UID resolves to a card add an ID, so empty slots do not
                        // count towards chemistries.
                        foreach (CardSlot slot in this.currentParty.MemberList)
                        {
                                CardItem cardItem = ModuleBase<CardModule>.Instance.FindCardByUID(slot.UniqueID);
                                if (cardItem != null)
                                {
                                        cardIds.Add(cardItem.CardID);
                                }
                        }
                        this.listActiveChemistries = ModuleBase<PartyModule>.Instance.GetActiveChemistiresByCards(cardIds);
                        // An over-cost party pulses the cost text towards red on a 0.5 s ping-pong
                        // tween. Otherwise the tween is disabled and the colour set back to white,
                        // because a disabled tween leaves its last colour in place.
                        if (this.currentParty.Cost > ModuleBase<PlayerDataModule>.Instance.MaxCost)
                        {
                                TweenColor tweenColor = TweenColor.Begin(this.CostField.CachedGameObject, 0.5f, Color.red);
                                tweenColor.style = UITweener.Style.PingPong;
                                tweenColor.enabled = true;
                        }
                        else
                        {
                                TweenColor component = this.CostField.GetComponent<TweenColor>();
                                if (component != null)
                                {
                                        component.enabled = false;
                                }
                                UIWidget widget = this.CostField.gameObject.GetComponent<UIWidget>();
                                if (widget)
                                {
                                        widget.color = Color.white;
                                }
                        }
                }
                else
                {
                        // With no party, only the leader skill display is cleared; the labels and
                        // chemistries keep their last values.
                        this.LeaderSkillDisplay.CurrentItem = null;
                }
        }
}
