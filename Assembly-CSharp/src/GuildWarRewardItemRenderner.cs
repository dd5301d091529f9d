/*
 * Renders one guild-war reward row: a title, three GuildWarRewardIconRenderner slots and a claim
 * mark. Awake caches the mark's collider and hooks its click, which asks AchievementModule to
 * claim the row's achievement reward. A successful response redraws the row. Redraw hides the
 * whole row when data is not a GuildWarRewardItem. Pressing the row shows its tipMessage as a
 * tooltip.
 */
using UnityEngine;
using static DivinaMProtocol.Common.AchievementUtility;
using DivinaMProtocol;

/// <summary>
/// 公會戰獎勵渲染
/// </summary>
public class GuildWarRewardItemRenderner : AbstractSelectorItemRenderer {

   public ColorController colorController;
   public Color disableColor;
   
   public UILabel labelTitle;
   public UILabel labelGain;
   public GuildWarRewardIconRenderner reward1;
   public GuildWarRewardIconRenderner reward2;
   public GuildWarRewardIconRenderner reward3;
   public UISprite spriteRetrieveMark;

   /// <summary>
   /// Found in Awake only when spriteRetrieveMark is assigned. Redraw enables it only for a
   /// finished, unclaimed reward.
   /// </summary>
   private BoxCollider m_cachedCollider;

   protected override void Awake() {
      base.Awake();
      if ( spriteRetrieveMark != null ) {
         m_cachedCollider = spriteRetrieveMark.GetComponent<BoxCollider>();
         UIEventListener.Get ( spriteRetrieveMark.gameObject ).onClick += OnRetrieveReward;
      }
   }

   /// <summary>
   /// Requires achievement data and a second reward. Only rewardItem2's type is checked for
   /// capacity: an item reward stops when ItemModule is full, and a card reward stops when
   /// CardModule is full, each with its own message. If RetrieveAchievementReward returns false, a
   /// UI text message is shown.
   /// </summary>
   private void OnRetrieveReward ( GameObject a_gameObject ) {
      if ( data == null || (data is GuildWarRewardItem) == false || (data as GuildWarRewardItem).achievementData == null || (data as GuildWarRewardItem).rewardItem2 == null ) {
         return;
      }
      GuildWarRewardItem l_guildWarRewardItem = data as GuildWarRewardItem;
      if ( l_guildWarRewardItem.rewardItem2.type == ExchangeType.EXCHANGETYPE_ITEM ) {
         if ( ModuleBase <ItemModule>.Instance.IsFull == true ) {
            DNMTools.ShowItemFullMessage();
            return;
         }
      } else if ( l_guildWarRewardItem.rewardItem2.type == ExchangeType.EXCHANGETYPE_CARD ){
         if ( ModuleBase <CardModule>.Instance.IsFull == true ) {
            DNMTools.ShowCardFullMessage();
            return;
         }
      }
      if ( ModuleBase<AchievementModule>.Instance.RetrieveAchievementReward( l_guildWarRewardItem.achievementData, RetrieveRewardDailyReponse, true ) == false ) {
         DNMTools.ShowMessage( ConstDataUtil.GetUIText( 848 ) );
      }
   }

   /// <summary>
   /// Redraws only on ACHIEVEMENT_RESULT_SUCCESS; any other result leaves the row as it was.
   /// </summary>
   public void RetrieveRewardDailyReponse( ACHIEVEMENT a_data, Response_Result a_result ) {
      if( a_result == Response_Result.ACHIEVEMENT_RESULT_SUCCESS )
      {
         Redraw();
      }
   }

   protected override void Redraw () {
      GuildWarRewardItem l_guildWarRewardItem = data as GuildWarRewardItem;
      if ( l_guildWarRewardItem != null ) {
         gameObject.SetActive(true);
         labelTitle.text = l_guildWarRewardItem.titleText;
         reward1.SetRewardItem ( l_guildWarRewardItem.rewardItem1 );
         reward2.SetRewardItem ( l_guildWarRewardItem.rewardItem2 );
         reward3.SetRewardItem ( l_guildWarRewardItem.rewardItem3 );
         // Finished shows the claim sprite and enables clicks; received shows another sprite and
         // disables them. Any other status keeps whatever sprite and collider state the previous
         // redraw left.
         if ( l_guildWarRewardItem.isDisplayRetrieveMark == false ) {
            NGUITools.SetActive ( spriteRetrieveMark.gameObject, false );
            m_cachedCollider.enabled = false;
         } else {
            NGUITools.SetActive ( spriteRetrieveMark.gameObject, true );
            if ( l_guildWarRewardItem.retrieveStatus == AchievementStatus.ACHIEVEMENT_STATUS_FINISHED ) {
               spriteRetrieveMark.spriteName = "U_SHARE_025_FUN_04";
               m_cachedCollider.enabled = true;
            } else if ( l_guildWarRewardItem.retrieveStatus == AchievementStatus.ACHIEVEMENT_STATUS_RECEIVED ) {
               spriteRetrieveMark.spriteName = "U_SHARE_102";
               m_cachedCollider.enabled = false;
            }
         }
      } else {
         gameObject.SetActive(false);
      }
   }

   /// <summary>
   /// Receives the press message on this object and shows the tooltip on press-down only. Other
   /// data, or an empty tipMessage, shows nothing.
   /// </summary>
   private void OnPress ( bool isPressed ) {
      if ( data == null || (data is GuildWarRewardItem) == false || string.IsNullOrEmpty ( (data as GuildWarRewardItem).tipMessage ) ) {
         return;
      }
      if ( isPressed ) {
         TooltipBase<string>.Show ( cachedGameObject, (data as GuildWarRewardItem).tipMessage );
      }
   }
}
