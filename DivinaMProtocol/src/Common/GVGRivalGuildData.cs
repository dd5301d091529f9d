/*
 * Describes guild-versus-guild opponents: GVGDailyMatchInfo ties a guild ID to a list of
 * GVGRivalGuildData, and each rival guild carries its daily match count, daily points and a list
 * of GVGRivalMemberData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// 公会GVG对战对手公会数据
    /// </summary>
    [Serializable]
    public class GVGRivalGuildData
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [JsonName("b")]
        [DefaultValue(0)]
        public string Name;

        /// <summary>
        /// 公会当日比赛次数
        /// </summary>
        /// <value>The fight time.</value>
        [JsonName("c")]
        [DefaultValue(0)]
        public short FightTime;

        /// <summary>
        /// 公会当日比赛积分
        /// </summary>
        /// <value>The point.</value>
        [JsonName("d")]
        [DefaultValue(0)]
        public int Point;
        /// <summary>
        /// Built on construction, so a new instance starts with an empty member list, not null;
        /// RivalGuildData below works the same way.
        /// </summary>
        [JsonName("e")]
        public List<GVGRivalMemberData> RivalMemberData = new List<GVGRivalMemberData>();
    }

    /// <summary>
    /// 公会Gvg对战对手信息
    /// </summary>
    [Serializable]
    public class GVGDailyMatchInfo
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [JsonName("b")]
        public List<GVGRivalGuildData> RivalGuildData = new List<GVGRivalGuildData>();
    }
}
