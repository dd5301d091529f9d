/*
 * Draws one reward slot. Either SetRewardItem overload stores display data in data, plus the
 * reward's type, param and num, and then redraws. Redraw chooses between an item icon and a plain
 * sprite, toggles a fragment marker, and fills a count label. It draws only when data is a
 * DNMTools.RewardItemStruct; any other value, null included, hides every part.
 */
using UnityEngine;
using DivinaMProtocol;

/// <summary>
/// 公會戰對戰報酬圖示渲染
/// </summary>
public class GuildWarRewardIconRenderner : AbstractSelectorItemRenderer {

   public DNMIcon rewardItemIcon;
   public UISprite spriteRewardNormal;
   public UISprite spriteBackground;
   public UISprite spriteFragment;
   public UILabel labelRewardNum;

   /// <summary>
   /// Captured in Awake before any sprite is swapped, and passed to DNMTools.ScaleWithWidth on each
   /// redraw. It stays 0 when spriteRewardNormal is unassigned.
   /// </summary>
   private int m_defaultRewardWidth = 0;
   private ExchangeType m_type;
   private int m_param;
   private int m_num;

   protected override void Awake () {
      base.Awake();
      if ( spriteRewardNormal != null ) {
         m_defaultRewardWidth = spriteRewardNormal.width;
      }
   }

   public void SetRewardItem ( GuildWarRewardClass a_rewardClass ) {
      if ( a_rewardClass != null ) {
         data = a_rewardClass.dataRef;
         m_type = a_rewardClass.type;
         m_param = a_rewardClass.param;
         m_num = a_rewardClass.num;
      } else {
         data = null;
         m_type = default(ExchangeType);
         m_param = 0;
         m_num = 0;
      }
      Redraw();
   }

   public void SetRewardItem ( ExchangeType type, int param, int num ) {
      var l_rewardItemStruct = DNMTools.GetRewardItemStruct( type, param, num );
      data = l_rewardItemStruct;
      m_type = type;
      m_param = param;
      m_num = num;
      Redraw();
   }

   protected override void Redraw () { 
      var l_rewardItemStruct = data as DNMTools.RewardItemStruct;
      if ( l_rewardItemStruct == null ) {
         NGUITools.SetActive ( spriteBackground.gameObject, false );
         rewardItemIcon.gameObject.SetActive ( false );
         NGUITools.SetActive ( spriteRewardNormal.gameObject, false );
         NGUITools.SetActive ( spriteFragment.gameObject, false );
         NGUITools.SetActive ( labelRewardNum.gameObject, false );
         return;
      }

      NGUITools.SetActive ( spriteBackground.gameObject, true );

      // Item rewards show the DNMIcon, updated with m_param; all other rewards show the plain
      // sprite instead.
      rewardItemIcon.gameObject.SetActive ( l_rewardItemStruct.IsItem );
      if ( l_rewardItemStruct.IsItem ) {
         rewardItemIcon.Type = l_rewardItemStruct.itemIconType;
         rewardItemIcon.UpdateValue( m_param );
      }

      NGUITools.SetActive ( spriteRewardNormal.gameObject, !l_rewardItemStruct.IsItem );
      // An empty icon name, or one that isValid rejects, keeps the sprite object as set above but
      // disables its drawing.
      if ( string.IsNullOrEmpty( l_rewardItemStruct.normalRewardIconName ) == false ) {
         spriteRewardNormal.spriteName = l_rewardItemStruct.normalRewardIconName;
         spriteRewardNormal.enabled = spriteRewardNormal.isValid;
      } else {
         spriteRewardNormal.enabled = false;
      }
      DNMTools.ScaleWithWidth ( spriteRewardNormal, m_defaultRewardWidth );

      NGUITools.SetActive ( spriteFragment.gameObject, l_rewardItemStruct.IsFragment );

      NGUITools.SetActive ( labelRewardNum.gameObject, true );
      // These four types show param as the amount rather than num. For example, MONEY with param
      // 500 and num 1 shows "500". A teleport stone with param -1 shows a UI text instead of "-1".
      // All other types show num.
      switch ( m_type ) {
         case ExchangeType.EXCHANGETYPE_MONEY:
         case ExchangeType.EXCHANGETYPE_CRYSTAL:
         case ExchangeType.EXCHANGETYPE_NORMAL:
         case ExchangeType.EXCHANGETYPE_PERMIT:
            labelRewardNum.text = m_param.ToString();
            break;
         case ExchangeType.EXCHANGETYPE_TELEPORTSTONE:
            labelRewardNum.text = m_param == -1 ? ConstDataUtil.GetUIText( 963 ) : m_param.ToString() ;
            break;
         default:
            labelRewardNum.text = m_num.ToString();
            break;
      }
   }
}
