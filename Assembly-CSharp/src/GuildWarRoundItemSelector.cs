using UnityEngine;

/// <summary>
/// 公會戰戰鬥場項目選擇器
/// </summary>
public class GuildWarRoundItemSelector : SelectorBase<GuildWarRoundItem, SelectorOption> {
}
