/*
 * Shows one battle message: a GuildWarRoundMessageItem's msg goes into labelFightMsg; other data
 * leaves it untouched.
 */
using UnityEngine;

/// <summary>
/// 公會戰戰鬥場訊息渲染
/// </summary>
public class GuildWarRoundMessageItemRenderner : AbstractSelectorItemRenderer {
   public UILabel labelFightMsg;

   protected override void Redraw() {
      GuildWarRoundMessageItem l_item = data as GuildWarRoundMessageItem;
      if ( l_item != null ) {
         labelFightMsg.text = l_item.msg;
      }
   }
   
}
