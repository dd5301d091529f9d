/*
 * Renders one guild-war round entry. RefreshByData stores a GuildWarRoundItem, and Redraw copies
 * its round title, score text and both guild names into labels. It also sets a fight counter and a
 * nested message list when those are present.
 */
using UnityEngine;

/// <summary>
/// 公會戰戰鬥場渲染
/// </summary>
public class GuildWarRoundItemRenderner : AbstractSelectorItemRenderer {
   public UISprite background;
   public UILabel labelFightCounter;
   public UILabel labelRoundTitle;
   public UILabel labelScoreTitle;
   public UILabel labelScoreText;
   public UILabel labelGuildNameLeft;
   public UILabel labelGuildNameRight;
   public GuildWarRoundMessageItemSelector selectorMsg;

   public void RefreshByData(GuildWarRoundItem a_guildWarRoundItem) {
      data = a_guildWarRoundItem;
      Redraw();
   }

   protected override void Redraw() {
      GuildWarRoundItem l_guildWarRoundItem = data as GuildWarRoundItem;
      if ( l_guildWarRoundItem != null ) {
         // labelFightCounter and selectorMsg may be unassigned, so prefabs without them still
         // draw. Setting DataProvider hands listMsg to the nested message selector.
         if ( labelFightCounter != null ) {
            labelFightCounter.text = l_guildWarRoundItem.fighCounterText;
         }
         labelRoundTitle.text = l_guildWarRoundItem.roundTtileText;
         labelScoreText.text = l_guildWarRoundItem.scoreText;
         labelGuildNameLeft.text = l_guildWarRoundItem.guildNameLeft;
         labelGuildNameRight.text = l_guildWarRoundItem.guildNameRight;
         if ( selectorMsg != null ) {
            selectorMsg.DataProvider = l_guildWarRoundItem.listMsg;
         }
      }
   }
}
