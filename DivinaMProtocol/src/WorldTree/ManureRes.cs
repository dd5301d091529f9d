/*
 * Returns the result under key a and the energy under key b; WorldTreeInfo carries energy under
 * key e instead.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class ManureRes : GameServerRes
    {
        /// <summary>
        /// 本次成長的結果
        /// </summary>
        [JsonName("a")]
        public WorldTreeSuccessType SuccessType;

        /// <summary>
        /// 目前的靈力值
        /// </summary>
        [JsonName("b")]
        public int Energy;
    }
}
