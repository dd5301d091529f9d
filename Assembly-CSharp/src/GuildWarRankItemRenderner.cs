/*
 * Row renderer for the guild-war ranking list. RefreshByData stores a GuildWarRankItem and redraws
 * its rank, guild name and score; data of any other type leaves the labels unchanged.
 */
using UnityEngine;

/// <summary>
/// 用於公會戰排行清單的列渲染
/// </summary>
public class GuildWarRankItemRenderner : AbstractSelectorItemRenderer {
   public UILabel labelRank;
   public UILabel labelGuildName;
   public UILabel labelScore;

   public void RefreshByData( GuildWarRankItem a_guildWarRankItem ) {
      data = a_guildWarRankItem;
      Redraw();
   }

   protected override void Redraw() {
      GuildWarRankItem l_guildWarRankItem = data as GuildWarRankItem;
      if ( l_guildWarRankItem != null ) {
         // A score of 0 hides the rank. For example, rank 7 with score 0 shows "-".
         labelRank.text = l_guildWarRankItem.score == 0 ? "-" : l_guildWarRankItem.rank.ToString();
         labelGuildName.text = l_guildWarRankItem.guildName;
         labelScore.text = l_guildWarRankItem.score.ToString();
      }
   }
}
