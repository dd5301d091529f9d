/*
 * Names a target card by long id and a skill slot byte; it overrides nothing, so it keeps the base
 * GetDBflag.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class ReplaceLeaderSkillReq : GameServerReq
    {
        /// <summary>
        /// 目標卡片編號
        /// </summary>
        [JsonName("a")]
        public long TargetCard;

        /// <summary>
        /// 目標卡片的技能欄 (0, 1)
        /// 對應真實技能欄為 (1, 2)
        /// </summary>
        [JsonName("b")]
        public byte SkillIndex;
    }
}
