/*
 * Summarizes one guild for clients, such as each entry of PlayerApplyRes.listGuildList. It holds
 * the name and leader, level and experience, guild points, a type, board text, member count and
 * capacity, a skill reset time, and the guild-versus-guild point, match point, rank and rank time.
 * Every member is an auto-property whose JsonName sets the single-letter wire key, from a to o in
 * declaration order.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GuildDataInfo
    {
        /// <summary>
        /// Held as int, whereas GuildMemberData.m_GuildID and the guild request messages carry
        /// guild IDs as long.
        /// </summary>
        [DefaultValue(0)]
        [JsonName("a")]
        public int ID
        {
            get;
            set;
        }

        [DefaultValue("")]
        [JsonName("b")]
        public string m_GuildName
        {
            get;
            set;
        }

        [JsonName("c")]
        [DefaultValue("")]
        public string m_LeaderName
        {
            get;
            set;
        }

        [JsonName("d")]
        [DefaultValue(0)]
        public long m_GuildExp
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("e")]
        public short m_GuildLv
        {
            get;
            set;
        }

        [JsonName("f")]
        [DefaultValue(0)]
        public int m_GuildPoint
        {
            get;
            set;
        }

        [JsonName("g")]
        [DefaultValue(0)]
        public short m_GuildType
        {
            get;
            set;
        }

        [DefaultValue("")]
        [JsonName("h")]
        public string m_GuildBoard
        {
            get;
            set;
        }

        /// <summary>
        /// Current head count; m_MemberMaxNum under key o gives the capacity, and both are short.
        /// </summary>
        [JsonName("i")]
        [DefaultValue(0)]
        public short m_MemberNum
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("j")]
        public int m_SkillResetTime
        {
            get;
            set;
        }

        [JsonName("k")]
        [DefaultValue(0)]
        public int m_GVGPoint
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("l")]
        public int m_GVGMatchPoint
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("m")]
        public int m_LastRankGetTime
        {
            get;
            set;
        }

        [JsonName("n")]
        [DefaultValue(0)]
        public int m_GVGRank
        {
            get;
            set;
        }

        [JsonName("o")]
        [DefaultValue(0)]
        public short m_MemberMaxNum
        {
            get;
            set;
        }
    }
}
