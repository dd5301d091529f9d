/*
 * Record of one guild member that joins the player's AdventurerInfo with membership data and
 * guild-versus-guild counters. These are totals and daily counts of fights and wins, the current
 * rival's identifier, points, a result byte, a world number, a time value and free reborns. Each
 * property travels under its single-letter JsonName, from a to n.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// 公会玩家数据
    /// </summary>
    [Serializable]
    public class GuildMemberData
    {
        /// <summary>
        /// 玩家
        /// </summary>
        /// <value>The player info.</value>
        [DefaultValue(null)]
        [JsonName("a")]
        public AdventurerInfo PlayerInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 64-bit identifier of this member, the same type as m_RivalIdentify and
        /// GVGRivalMemberData.m_Identify.
        /// </summary>
        [JsonName("b")]
        [DefaultValue(0)]
        public long m_Identify
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("c")]
        public long m_GuildID
        {
            get;
            set;
        }

        [JsonName("d")]
        [DefaultValue(0)]
        public byte m_Class
        {
            get;
            set;
        }

        [JsonName("e")]
        [DefaultValue(0)]
        public int m_TotalWin
        {
            get;
            set;
        }

        /// <summary>
        /// NotifyPlayGVGInfo.NotifyType names DailyFight and DailyWin, matching m_DailyFight and
        /// this counter.
        /// </summary>
        [JsonName("f")]
        [DefaultValue(0)]
        public int m_DailyWin
        {
            get;
            set;
        }

        [JsonName("g")]
        [DefaultValue(0)]
        public int m_TotalFight
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("h")]
        public int m_DailyFight
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("i")]
        public long m_RivalIdentify
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("j")]
        public int m_GVGPoint
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("k")]
        public byte m_Result
        {
            get;
            set;
        }

        [JsonName("l")]
        [DefaultValue(0)]
        public short m_World
        {
            get;
            set;
        }

        [DefaultValue(0)]
        [JsonName("m")]
        public int m_GVGTime
        {
            get;
            set;
        }

        /// <summary>
        /// A short, like FreeRebornRes.nowFreeReborn.
        /// </summary>
        [DefaultValue(0)]
        [JsonName("n")]
        public short m_FreeRebornCount
        {
            get;
            set;
        }
    }
}
