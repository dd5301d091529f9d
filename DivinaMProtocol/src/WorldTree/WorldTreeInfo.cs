/*
 * World tree state shared by several replies, with five fields under keys a to e, each declared
 * with default 0. level is a byte, so its documented range of 1 to 10 fits, while the default 0
 * lies below that range.
 */
using JsonFx.Json;
using System;
using System.ComponentModel;

namespace DivinaMProtocol.WorldTree
{
    [Serializable]
    public class WorldTreeInfo
    {
        /// <summary>
        /// 等級 (1 ~ 10)
        /// </summary>
        [JsonName("a")]
        [DefaultValue(0)]
        public byte level;

        /// <summary>
        /// 目前免費重生次數
        /// </summary>
        [JsonName("b")]
        [DefaultValue(0)]
        public int FreeCount;

        /// <summary>
        /// 上次成長讓隊長獲得的技能
        /// </summary>
        [JsonName("c")]
        [DefaultValue(0)]
        public int LastLeaderSkill;

        /// <summary>
        /// 移植本次使用的機率
        /// </summary>
        [JsonName("d")]
        [DefaultValue(0)]
        public int TransRate;

        /// <summary>
        /// 目前的靈力值
        /// </summary>
        [JsonName("e")]
        [DefaultValue(0)]
        public int Energy;
    }
}
