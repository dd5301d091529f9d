/*
 * Reply carrying the world tree state under key a, as the harvest reply does.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class AbortHarvestSkillRes : GameServerRes
    {
        /// <summary>
        /// 更新後的世界樹狀態, null代表沒變化
        /// </summary>
        [JsonName("a")]
        public WorldTreeInfo Info;
    }
}
