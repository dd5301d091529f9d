/*
 * Returns the rate under key a; WorldTreeInfo names it TransRate, under key d.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class RefreshTransferRateRes : GameServerRes
    {
        /// <summary>
        /// 移植使用的機率
        /// </summary>
        [JsonName("a")]
        public int iTransRate;
    }
}
