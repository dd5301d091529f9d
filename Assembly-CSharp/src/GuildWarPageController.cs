/*
 * Coordinates the guild-war screen. It holds the shared panels and five header and footer buttons,
 * fades those buttons in or out to suit the active view, and opens pages only after their data has
 * loaded. A caller asks LoadingDataBeforeShow for a page, which records the target in nextUIName
 * and starts the matching GuildWarModule or GuildModule load. OnLoadOver runs as that load's
 * callback, opens the page and clears nextUIName. While nextUIName is set, new requests are
 * ignored, so only one navigation can be pending. Views such as the battle-party controller write
 * currentView, currentUIName and activeUIControl when shown, and reset activeUIControl when
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公會戰UI切換管理器
/// </summary>
public class GuildWarPageController {

   public GuildWarController controller;

   public GuildWarViewButtonListController buttonListController;
   public GuildWarViewMainController mainController;
   public GameObject leftPanel;
   public GameObject rightPanel;

   public UIButton upperSeasonTime;
   public UIButton upperRankList;
   public UIButton upperRewardRank;
   public UIButton bottomSelectOpponent;
   public UIButton bottomGoFight;

   public UIView currentView;
   public UIName currentUIName = UIName.None;

   public UIName nextUIName = UIName.None;
   public bool nextIsUsePrev = false;

   /// <summary>
   /// Copies scene references and current-view state from another instance. buttonListController,
   /// mainController, nextUIName and nextIsUsePrev are not copied, so they keep this instance's
   /// values.
   /// </summary>
   public void Initialize( GuildWarPageController a_source ) {
      controller = a_source.controller;
      leftPanel = a_source.leftPanel;
      rightPanel = a_source.rightPanel;
      
      upperSeasonTime = a_source.upperSeasonTime;
      upperRankList = a_source.upperRankList;
      upperRewardRank = a_source.upperRewardRank;
      bottomSelectOpponent = a_source.bottomSelectOpponent;
      bottomGoFight = a_source.bottomGoFight;

      currentView = a_source.currentView;
      currentUIName = a_source.currentUIName;
   }

   /// <summary>
   /// Write-only: assigning a UIName picks which buttons show, at most one per view. Main shows the
   /// season-time button only when GuildWarModule.isShowSignUpSeasonTime is true. Reward rank shows
   /// the rank-list button and rank list shows the reward-rank button, so each offers a jump to the
   /// other. Join battle shows select-opponent and the opponent list shows go-fight. Any other
   /// name, None included, hides all five.
   /// </summary>
   public UIName activeUIControl {
      set {
         switch(value) {
            case UIName.GuildWarViewMain:
               ControlButtonVisible (upperSeasonTime.gameObject, ModuleBase<GuildWarModule>.Instance.isShowSignUpSeasonTime );
               ControlButtonVisible (upperRankList.gameObject, false );
               ControlButtonVisible (upperRewardRank.gameObject, false );
               ControlButtonVisible (bottomSelectOpponent.gameObject, false );
               ControlButtonVisible (bottomGoFight.gameObject, false );
               break;
            case UIName.GuildWarViewRewardRank:
               ControlButtonVisible (upperSeasonTime.gameObject, false );
               ControlButtonVisible (upperRankList.gameObject, true );
               ControlButtonVisible (upperRewardRank.gameObject, false );
               ControlButtonVisible (bottomSelectOpponent.gameObject, false);
               ControlButtonVisible (bottomGoFight.gameObject, false );
               break;
            case UIName.GuildWarViewRankList:
               ControlButtonVisible (upperSeasonTime.gameObject, false );
               ControlButtonVisible (upperRankList.gameObject, false );
               ControlButtonVisible (upperRewardRank.gameObject, true );
               ControlButtonVisible (bottomSelectOpponent.gameObject, false );
               ControlButtonVisible (bottomGoFight.gameObject, false );
               break;
            case UIName.GuildWarViewJoinBattle:
               ControlButtonVisible (upperSeasonTime.gameObject, false );
               ControlButtonVisible (upperRankList.gameObject, false );
               ControlButtonVisible (upperRewardRank.gameObject, false );
               ControlButtonVisible (bottomSelectOpponent.gameObject, true );
               ControlButtonVisible (bottomGoFight.gameObject, false );
               break;
            case UIName.GuildWarViewOpponentList:
               ControlButtonVisible (upperSeasonTime.gameObject, false );
               ControlButtonVisible (upperRankList.gameObject, false );
               ControlButtonVisible (upperRewardRank.gameObject, false );
               ControlButtonVisible (bottomSelectOpponent.gameObject, false );
               ControlButtonVisible (bottomGoFight.gameObject, true );
               break;
            default:
               ControlButtonVisible (upperSeasonTime.gameObject, false );
               ControlButtonVisible (upperRankList.gameObject, false );
               ControlButtonVisible (upperRewardRank.gameObject, false );
               ControlButtonVisible (bottomSelectOpponent.gameObject, false );
               ControlButtonVisible (bottomGoFight.gameObject, false );
               break;
         }
      }
   }
   
   /// <summary>
   /// Returns at once when the button's activeSelf already matches, so repeated assignments don't
   /// restart fades. Otherwise every TweenAlpha beneath it, inactive ones included, is stopped,
   /// activated so the fade is visible, and played forward to show or in reverse to hide. The final
   /// active state is settled in OnTweenAlphaFinish. A button with no TweenAlpha beneath it is left
   /// unchanged.
   /// </summary>
   private void ControlButtonVisible ( GameObject a_buttonGameObject, bool a_visible ) {
      if ( a_buttonGameObject.activeSelf == a_visible ) {
         return;
      }
      
      List<TweenAlpha> l_listTweenAlphas = new List<TweenAlpha>();
      a_buttonGameObject.GetComponentsInChildren<TweenAlpha> ( true, l_listTweenAlphas );
      foreach ( TweenAlpha l_tweenAlpha in l_listTweenAlphas ) {
         l_tweenAlpha.enabled = false;
         // The true argument makes the finish callback one-shot, so each call adds exactly one
         // pending handler per tween.
         EventDelegate.Add( l_tweenAlpha.onFinished, OnTweenAlphaFinish, true );
         l_tweenAlpha.gameObject.SetActive(true);
         if ( a_visible ) {
            l_tweenAlpha.PlayForward();
         } else {
            l_tweenAlpha.PlayReverse();
         }
      }
   }
   
   /// <summary>
   /// UITweener.current is the tweener whose onFinished list is running. A tween that ends at alpha
   /// 0, as after a reverse play, deactivates its object; any other end value leaves it active.
   /// </summary>
   private void OnTweenAlphaFinish () {
      TweenAlpha l_tweenAlpha = UITweener.current as TweenAlpha;
      if ( l_tweenAlpha == null ) {
         return;
      }
      GameObject l_gameObject = l_tweenAlpha.gameObject;
      l_tweenAlpha.enabled = false;
      if ( l_tweenAlpha.value == 0f ) {
         l_gameObject.SetActive (false );
      } else {
         l_gameObject.SetActive ( true );
      }
   }
   
   /// <summary>
   /// Each known page starts its own load with OnLoadOver as the callback. GuildWar and
   /// GuildWarViewMain both load sign-in data. The opponent list first fetches the remaining
   /// guild-war time and only then loads the rival list. Pages with no load, such as
   /// GuildWarViewBattleParty, go straight to OnLoadOver. a_nextIsUsePrev later chooses
   /// OpenPrevPageSpec over OpenNextPage.
   /// </summary>
   public void LoadingDataBeforeShow ( UIName a_uiName, bool a_nextIsUsePrev = false ) {
      if ( nextUIName != UIName.None ) {
         return;
      }
      nextUIName = a_uiName;
      nextIsUsePrev = a_nextIsUsePrev;
      switch ( nextUIName ) {
         case UIName.GuildWar:
         case UIName.GuildWarViewMain:
            ModuleBase<GuildWarModule>.Instance.LoadSignInData ( OnLoadOver, true, true );
            break;
         case UIName.GuildWarViewJoinBattle:
            ModuleBase<GuildWarModule>.Instance.LoadRivalRoundData ( OnLoadOver );
            break;
         case UIName.GuildWarViewOpponentList:
            ModuleBase<GuildModule>.Instance.GetGuildWarRemainTime ( () => {
               ModuleBase<GuildWarModule>.Instance.LoadRivalList ( OnLoadOver );
            });
            break;
         case UIName.GuildWarViewRankList:
            ModuleBase<GuildWarModule>.Instance.LoadRankList ( OnLoadOver );
            break;
         default:
            OnLoadOver();
            break;
      }
   }

   private void OnLoadOver() {
      if ( nextUIName == UIName.None ) {
         return;
      }
      // Main refreshes the battle time type before opening. Join battle and opponent list open
      // only when currentRoundItem exists after that refresh. Otherwise one message shows when a
      // battle season exists and another when it does not, and no page opens.
      switch ( nextUIName ) {
         case UIName.GuildWarViewMain:
            ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();
            if ( nextIsUsePrev == false ) {
               Singleton<UIManager>.Instance.OpenNextPage ( nextUIName );
            } else {
               Singleton<UIManager>.Instance.OpenPrevPageSpec ( nextUIName );
            }
            break;
         case UIName.GuildWarViewJoinBattle:
         case UIName.GuildWarViewOpponentList:
            ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();
            if ( ModuleBase<GuildWarModule>.Instance.currentRoundItem != null ) {
               if ( nextIsUsePrev == false ) {
                  Singleton<UIManager>.Instance.OpenNextPage ( nextUIName );
               } else {
                  Singleton<UIManager>.Instance.OpenPrevPageSpec ( nextUIName );
               }
            } else if (ModuleBase<GuildWarModule>.Instance.currentBattleSeason != null) {
                  DNMTools.ShowMessage(ConstDataUtil.GetUIText(1367));
            } else {
                  DNMTools.ShowMessage(ConstDataUtil.GetUIText(1366));
            }
            break;
         // The battle-party page closes the button list and always opens as a next page, ignoring
         // nextIsUsePrev. GuildWar itself falls to the default branch.
         case UIName.GuildWarViewBattleParty:
            Singleton<UIManager>.Instance.Close(UIName.GuildWarViewButtonList, false);
            Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildWarViewBattleParty);
            break;
         default:
            if ( nextIsUsePrev == false ) {
               Singleton<UIManager>.Instance.OpenNextPage ( nextUIName );
            } else {
               Singleton<UIManager>.Instance.OpenPrevPageSpec ( nextUIName );
            }
            break;
      }
      // Cleared on every path, including when no page opened, so the next LoadingDataBeforeShow
      // call is accepted.
      nextUIName = UIName.None;
   }
   
   /// <summary>
   /// Reapplies the main-view buttons, reading isShowSignUpSeasonTime again, then has
   /// mainController redraw if it is assigned.
   /// </summary>
   public void RefreshMain() {
      activeUIControl = UIName.GuildWarViewMain;
      if ( mainController != null ) {
         mainController.UpdateUIView();
      }
   }
}
