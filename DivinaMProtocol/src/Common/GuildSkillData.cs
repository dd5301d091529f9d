/*
 * Pairs a GuildSkillFunction with an integer amount under keys a and b; GetGuildSkillFuncListRes
 * carries the same pairing as a dictionary keyed by GuildSkillFunction.
 */
using System;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// 公会技能生效数据
    /// </summary>
    [Serializable]
    public class GuildSkillData
    {
        /// <summary>
        /// 公会技能生效类型
        /// </summary>
        [DefaultValue(0)]
        [JsonName("a")]
        public GuildSkillFunction m_SkillFunType
        {
            get;
            set;
        }

        /// <summary>
        /// 公会技能生效值
        /// </summary>
        [DefaultValue(0)]
        [JsonName("b")]
        public int m_SkillFunValue
        {
            get;
            set;
        }
    }
}
