/*
 * One entry in the guild-war opponent list, a MonoBehaviour rather than a selector renderer.
 * SetData fills level, name, state text, leader icon, card level and class sprite from a
 * GVGRivalMemberData, and keeps the rival state. A click sends OnClickRival with the data up the
 * hierarchy. ChangeColor switches every widget between a dark tint and normal colors; every call
 * in this file passes false.
 */
using UnityEngine;

/// <summary>
/// 公會戰對手清單項目
/// </summary>
public class GuildWarRivalListItem : MonoBehaviour {

   public UILabel labelLevel;
   public UILabel labelPlayerName;
   public UILabel labelState;
   public UILabel CardLv;
   public NumberIcon ClassBackgroundIcon;
   public UISprite ClassBackground;
   public UISprite Circle;
   public DNMIcon  iconLeader;
   public UISprite SpriteActiveSkill;
   public UISprite SpriteActiveSkillBackground;

   private DivinaMProtocol.Common.GVGRivalMemberData data;
   /// <summary>
   /// Stays Can_Choose until SetData casts m_RivalResult. A value outside the three handled states
   /// leaves labelState's text and colors from earlier.
   /// </summary>
   private RIVAL_STATE rivalState = RIVAL_STATE.Can_Choose;
   public DivinaMProtocol.Common.GVGRivalMemberData Data {
      get { return data;}
      set {
         data = value;
      }
   }

   public void SetData ( DivinaMProtocol.Common.GVGRivalMemberData info) {
      Data = info;
      int level = info.PlayerInfo.m_nPlayerLevel;
      labelLevel.text = ConstDataUtil.GetUIText( 651, level );
      labelPlayerName.text = info.PlayerInfo.m_sPlayerName;
      rivalState = (RIVAL_STATE)info.m_RivalResult;
      switch(rivalState)
      {
         case RIVAL_STATE.Can_Choose:
             labelState.text = ConstDataUtil.GetUIText( 1287 );
             labelState.effectColor = Color.black;
             ChangeColor(false);
             break;
         case RIVAL_STATE.GvG_Ing:
             labelState.text = ConstDataUtil.GetUIText( 1403);
             labelState.effectColor = Color.black;
             ChangeColor(false);
             break;
         case RIVAL_STATE.Defeated:
             labelState.text = ConstDataUtil.GetUIText( 1288);
             labelState.effectColor = Color.red;
             ChangeColor(false);
             break;
      }
      // When m_Identify is 0, the icon is a MOB and the card-level label shows the player level;
      // the leader icon updates only if leader card info exists. Otherwise the icon is a CARD, its
      // level comes from the leader card's EXP and rarity, and its texture id comes from card id
      // and rarity.
      if (info.m_Identify == 0) {
         CardLv.text = ConstDataUtil.GetUIText(95, level);
         iconLeader.Type = DNMIcon.IconType.MOB;
         if (info.PlayerInfo.m_leaderCardInfo != null) {
            iconLeader.UpdateValue(info.PlayerInfo.m_leaderCardInfo.m_iCardID);
         }
      } else {
         CardLv.text = ConstDataUtil.GetUIText(95, ConstDataUtil.GetCardLevel(Data.PlayerInfo.m_leaderCardInfo.m_iEXP, Data.PlayerInfo.m_leaderCardInfo.m_iRare));
         iconLeader.Type = DNMIcon.IconType.CARD;
         if (info.PlayerInfo.m_leaderCardInfo != null) {
            iconLeader.UpdateValue(info.PlayerInfo.m_leaderCardInfo.m_iCardID, ConstDataUtil.GetCardTextureID(info.PlayerInfo.m_leaderCardInfo.m_iCardID, info.PlayerInfo.m_leaderCardInfo.m_iRare));
         }
      }
      SpriteActiveSkill.spriteName = ConstDataUtil.GetClassIconName((DivinaMProtocol.RoleType)(byte)ConstDataUtil.GetRoleType(Data.PlayerInfo.m_leaderCardInfo.m_iCardID), ConstDataUtil.GetMagicArea(Data.PlayerInfo.m_leaderCardInfo.m_iCardID));
       // Treats the magic-area value as one bit flag and turns it into a 1-based position: 1→1,
       // 2→2, 8→4, 32→6. A value that is not exactly one of the low six bits, such as 0 or 3,
       // falls back to 1. ClassBackgroundIcon gets the 0-based index, so 8 gives Number 3.
       int magicAreaValue = ConstDataUtil.GetMagicArea(Data.PlayerInfo.m_leaderCardInfo.m_iCardID);
        int magicAreaNum = 1;
        for (int i = 0; i < 6; i++)
        {
            int value = 1 << i;
            if (magicAreaValue == value)
            {
                magicAreaNum = i + 1;
                break;
            }
        }
        ClassBackgroundIcon.Number = magicAreaNum - 1;

   }

   /// <summary>
   /// Click message handler. SendMessageUpwards passes Data to any OnClickRival on this object or
   /// its parents, and DontRequireReceiver keeps it silent when none exists.
   /// </summary>
   private void OnClick() {
      SendMessageUpwards("OnClickRival", Data, SendMessageOptions.DontRequireReceiver);
   }

   /// <summary>
   /// True tints everything grey (0.235), with half alpha on the backgrounds, circle and skill
   /// sprites. False makes labels and icon white, backgrounds mid grey at half alpha, and the
   /// card-level label yellow.
   /// </summary>
   public void ChangeColor (bool IsSelect) {
      if(IsSelect){
        labelLevel.color = new Color(0.235f,0.235f, 0.235f, 1.0f);
        labelPlayerName.color = new Color(0.235f, 0.235f, 0.235f, 1.0f);
        labelState.color = new Color(0.235f, 0.235f, 0.235f, 1.0f);
        ClassBackground.color = new Color(0.235f, 0.235f, 0.235f, 0.5f);
        iconLeader.IconColor = new Color(0.235f, 0.235f, 0.235f, 1.0f);
        Circle.color = new Color(0.235f, 0.235f, 0.235f, 0.5f);
        CardLv.color = new Color(0.235f, 0.235f, 0.235f, 1.0f);
        SpriteActiveSkill.color = new Color(0.235f, 0.235f, 0.235f, 0.5f);
        SpriteActiveSkillBackground.color = new Color(0.235f, 0.235f, 0.235f, 0.5f);
      } else {
        labelLevel.color = new Color(1f,1f, 1f, 1.0f);
        labelPlayerName.color = new Color(1f, 1f, 1f, 1.0f);
        labelState.color = new Color(1f, 1f, 1f, 1.0f);
        ClassBackground.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        iconLeader.IconColor = new Color(1f, 1f, 1f, 1.0f);
        Circle.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        CardLv.color = new Color(1f, 1f, 0f);
        SpriteActiveSkill.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        SpriteActiveSkillBackground.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
      }
   }
   /// <summary>
   /// Restores normal colors for the three known states; any other state changes nothing.
   /// </summary>
   public void StateChangeColor ()
   {
       switch(rivalState)
       {
           case RIVAL_STATE.Can_Choose:
           case RIVAL_STATE.GvG_Ing:
           case RIVAL_STATE.Defeated:
               ChangeColor(false);
               break;
       }
   }
}
