using UnityEngine;

/// <summary>
/// 公會戰獎勵選擇器
/// </summary>
public class GuildWarRewardItemSelector : SelectorBase<GuildWarRewardItem, SelectorOption> {
}
