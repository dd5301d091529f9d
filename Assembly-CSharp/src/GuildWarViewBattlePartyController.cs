/*
 * Guild-war party screen, hosted in the page controller's right panel. OnShow does one of two
 * things. It applies a card just picked in the card list to the last tapped slot, or it builds the
 * party from the guild party list, falling back to the selected PVP party. Slot taps and the
 * forward button call RemoveToHistory(UIName.GuildWar) and open CardList or MyCardDetail.
 * GuildWarModule.selectCard carries the choice back to the next OnShow. Changes are saved through
 * SaveCurrentPartyInfo, and the leader-skill selector mirrors and stores which leader skill is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

using DivinaMProtocol.Common;
using DivinaMProtocol.Common.CardFusionUtility; 
using DivinaMProtocol;

/// <summary>
/// 公會戰隊伍UIController
/// </summary>
public class GuildWarViewBattlePartyController : UIViewContainer {

   public override string Title {
      get {
         return ConstDataUtil.GetUIText( 1306 );
      }
   }
   public UIButton forwardCradListBtn;
   public PartyItemRenderer currentPartyItemRenderer;

   private GuildWarPageController m_pageController;

   /// <summary>
   /// Set by CardMemberClickHandler. OnShow applies a returned card selection only while this is
   /// non-null.
   /// </summary>
   private CardSlot lastCardSlot;
   private CardSlot selectedMember;
   private PartyItem currentParty;
   public LeaderSkillSelector partyLeaderSkill;
   private bool isChangeLeader;

   protected override void Awake() {
      base.Awake();
      UIEventListener.Get(forwardCradListBtn.gameObject).onClick += OnForwardCradListBtnClick;
      partyLeaderSkill.IndexChangedEvent += PartyLeaderSkillChangedHandler;
   }

   protected override void Start () {
      base.Start();
   }

   protected override void OnShow( object a_info ) {
      // Reparents into the right panel and registers as the current view, so the page controller
      // shows this view's button set.
      if ( ModuleBase<GuildWarModule>.Instance.pageController != null ) {
         m_pageController = ModuleBase<GuildWarModule>.Instance.pageController;
         transform.parent = m_pageController.rightPanel.transform;
         transform.Translate ( Vector3.zero );
         m_pageController.currentView = this;
         m_pageController.currentUIName = UIName.GuildWarViewBattleParty;
         m_pageController.activeUIControl = UIName.GuildWarViewBattleParty;
      }

      // Exactly one selected card replaces the slot's member at its list index, then selectCard is
      // cleared. Any other length empties the slot. Both cases save and redraw.
      if ( ModuleBase<GuildWarModule>.Instance.selectCard != null && lastCardSlot != null ) {
         if ( ModuleBase<GuildWarModule>.Instance.selectCard.Length == 1 ) {
            int index = currentParty.MemberList.IndexOf( lastCardSlot );
            currentParty.ChangeMember( index, ModuleBase<GuildWarModule>.Instance.selectCard[0] );
            ModuleBase<GuildWarModule>.Instance.selectCard = null;
         } else {
            currentParty.CleanMember( lastCardSlot );
         }
         SaveCurrentPartyInfo();
         currentPartyItemRenderer.Data = currentParty;
         PartyChangedHandler();
      } else {
         // Rebuilds when there is no party yet or isOpenSelectCheer is set, and clears the flag
         // first. The party is created inside the GetGuildPartyList callback, so currentParty
         // keeps its old value, null on first show, until that returns.
         if ( currentParty == null || ModuleBase<GuildWarModule>.Instance.isOpenSelectCheer == true ) {
            ModuleBase<GuildWarModule>.Instance.isOpenSelectCheer = false;
            ModuleBase<GuildWarModule>.Instance.GetGuildPartyList ( () => {
               currentParty = new PartyItem ( 0, new List<bool>(){ false}, PartyType.GuildWar );
               if ( ModuleBase<GuildWarModule>.Instance.GuildWarParty != null ) {
                  currentParty.UpdateMembers( ModuleBase<GuildWarModule>.Instance.GuildWarParty.ListMemberUID(), false );
               } else {
                  currentParty.UpdateMembers( ModuleBase<PartyModule>.Instance.SelectedPVPParty.ListMemberUID(), false );
                  SaveCurrentPartyInfo();
               }
               currentParty.ChangeToGuildWarParty();
               // The leader-skill choice is restored from local player data, where
               // PartyLeaderSkillChangedHandler stores it.
               currentParty.UseSecondLeaderSkill = ModuleBase<PlayerDataModule>.Instance.LocalData.GuildWarPartySkillStatus;
               currentPartyItemRenderer.Data = currentParty;
               PartyChangedHandler();
            });
         } else {
            currentPartyItemRenderer.Data = currentParty;
            PartyChangedHandler();
         }
      }
   }

   /// <summary>
   /// Points the selector at the current leader and selects index 1 when the second leader skill is
   /// in use, otherwise 0.
   /// </summary>
   private void PartyChangedHandler() {
      partyLeaderSkill.CurrentItem = currentParty.Leader;
      partyLeaderSkill.SelectedIndex = currentParty.UseSecondLeaderSkill ? 1 : 0;
   }

   protected override void OnShowLater() {}
   
   /// <summary>
   /// Assigning None hides every page-controller button. This relies on OnShow having set
   /// m_pageController.
   /// </summary>
   protected override void OnHide () {
      m_pageController.activeUIControl =  UIName.None;
   }

   protected override void OnHideLater() {}

   /// <summary>
   /// Opens the card list in SelectGuildWar mode for at most one card, without setting
   /// lastCardSlot.
   /// </summary>
   private void OnForwardCradListBtnClick( GameObject a_gameObject ) {
      CardPanelOption l_Options = new CardPanelOption();
      l_Options.Type = CardListType.SelectGuildWar;
      l_Options.MaxSelectedNum = 1;
      Singleton<UIManager>.Instance.RemoveToHistory( UIName.GuildWar );
      Singleton<UIManager>.Instance.OpenNextPage( UIName.CardList, l_Options );
   }

   /// <summary>
   /// In leader-change mode this only records the slot. Otherwise it opens the card list. The
   /// tapped card's UniqueID is set as ExcludeCostTarget, and also as RemoveTarget unless the slot
   /// is at index 0. Main-party cards are excluded, cost is not checked, cheer is checked, and the
   /// previous scroll position is restored.
   /// </summary>
   private void CardMemberClickHandler( object data ) {
      lastCardSlot = data as CardSlot;
      if ( isChangeLeader ) {
         SelectMember( lastCardSlot );
      } else {
         CardPanelOption l_Options = new CardPanelOption();
         l_Options.Type = CardListType.SelectGuildWar;
         if(lastCardSlot != null) {
            l_Options.ExcludeCostTarget = lastCardSlot.UniqueID;
            if( currentParty.MemberList.IndexOf(lastCardSlot) != 0)
            {
                l_Options.RemoveTarget = l_Options.ExcludeCostTarget;
            }
         }
         l_Options.IsExcludeMainParty = true;
         l_Options.CheckCost = false;
         l_Options.CheckCheer = true;
         l_Options.moveToTargetPosition = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition( UIName.CardList );
         ModuleBase<GuildWarModule>.Instance.isOpenGuildWarPartySelect = true;
         Singleton<UIManager>.Instance.RemoveToHistory( UIName.GuildWar );
         Singleton<UIManager>.Instance.OpenNextPage( UIName.CardList, l_Options );
      }
   }

   private void SelectMember( CardSlot card ) {
      selectedMember = card;
   }

   /// <summary>
   /// The explicit cast throws for data that is not a CardSlot. An empty slot does nothing; a
   /// filled one opens MyCardDetail with its card.
   /// </summary>
   private void ShowMemberInfo( object data ) {
      CardSlot l_cardSlot = (CardSlot)data;

      if ( l_cardSlot.CurrentItem != null ) {
         ModuleBase<GuildWarModule>.Instance.isOpenGuildWarPartySelect = true;
         Singleton<UIManager>.Instance.RemoveToHistory( UIName.GuildWar );
         Singleton<UIManager>.Instance.OpenNextPage( UIName.MyCardDetail, l_cardSlot.CurrentItem );
      }
   }

   /// <summary>
   /// Index 1 selects the second leader skill and any other index the first. The choice is stored
   /// in local data so the next rebuild in OnShow restores it.
   /// </summary>
   private void PartyLeaderSkillChangedHandler(int index) {
      currentParty.UseSecondLeaderSkill = index == 1;
      ModuleBase<PlayerDataModule>.Instance.LocalData.GuildWarPartySkillStatus = currentParty.UseSecondLeaderSkill;
   }

   /// <summary>
   /// Saves in two steps: the whole PartyItem through SaveGVGParty, then a PartyInfo holding
   /// GVG_PARTY_INDEX and the member UIDs through UpdateGuildPartyList.
   /// </summary>
   private void SaveCurrentPartyInfo() {
      ModuleBase<GuildWarModule>.Instance.SaveGVGParty ( currentParty );
      PartyInfo info = new PartyInfo();
      info.PartyGroup = ModuleBase<GuildWarModule>.Instance.GVG_PARTY_INDEX;
      info.Members = currentParty.ListMemberUID();
      ModuleBase<GuildWarModule>.Instance.UpdateGuildPartyList(info);
   }

}
