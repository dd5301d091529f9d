using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// 公会GvG排名奖励配置
    /// </summary>
    [Serializable]
    public class GVGRankRewardData
    {
        /// <summary>
        /// 信件ID
        /// </summary>
        /// <value>The mail identifier.</value>
        [DefaultValue(0)]
        [JsonName("a")]
        public int m_MailContextID
        {
            get;
            set;
        }

        /// <summary>
        /// 最高名次
        /// </summary>
        /// <value>The m rank max.</value>
        [DefaultValue(0)]
        [JsonName("b")]
        public short m_RankMax
        {
            get;
            set;
        }

        /// <summary>
        /// 最低名次
        /// </summary>
        /// <value>The m rank minute.</value>
        [JsonName("c")]
        [DefaultValue(0)]
        public short m_RankMin
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励详情
        /// </summary>
        public List<GVGRankRewardDetail> listReward = new List<GVGRankRewardDetail>();
    }

    /// <summary>
    /// 公会GvG排名奖励配置详情
    /// </summary>
    [Serializable]
    public class GVGRankRewardDetail
    {
        /// <summary>
        /// 奖励类型
        /// </summary>
        /// <value>The type of the m reward.</value>
        [DefaultValue(0)]
        [JsonName("a")]
        public short m_RewardType
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励物品ID
        /// </summary>
        /// <value>The m reward I.</value>
        [JsonName("b")]
        [DefaultValue(0)]
        public int m_RewardID
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励物品数量
        /// </summary>
        /// <value>The m reward number.</value>
        [DefaultValue(0)]
        [JsonName("c")]
        public short m_RewardNum
        {
            get;
            set;
        }
    }
}
