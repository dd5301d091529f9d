using UnityEngine;

/// <summary>
/// 公會戰排行清單選擇器
/// </summary>
public class GuildWarRankItemSelector : SelectorBase<GuildWarRankItem, SelectorOption> {
}
