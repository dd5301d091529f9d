using UnityEngine;

/// <summary>
/// 公會戰戰鬥場訊息選擇器
/// </summary>
public class GuildWarRoundMessageItemSelector : SelectorBase<GuildWarRoundMessageItem, SelectorOption> {
}
