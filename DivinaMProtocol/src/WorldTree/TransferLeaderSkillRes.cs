/*
 * Returns success under key a and the rate used under key b, neither with a declared default.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class TransferLeaderSkillRes : GameServerRes
    {
        /// <summary>
        /// 轉移是否成功
        /// </summary>
        [JsonName("a")]
        public bool IsSuccess;

        /// <summary>
        /// 本次使用的機率
        /// </summary>
        [JsonName("b")]
        public int TransRate;
    }
}
