/*
 * Returns the updated world tree under key a and the WorldTreeSuccessType result under key b;
 * neither field declares a default.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class GrowUpRes : GameServerRes
    {
        /// <summary>
        /// 更新後的世界樹狀態, null代表沒變化
        /// </summary>
        [JsonName("a")]
        public WorldTreeInfo Info;

        /// <summary>
        /// 本次成長的結果
        /// </summary>
        [JsonName("b")]
        public WorldTreeSuccessType SuccessType;
    }
}
