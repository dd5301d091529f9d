using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Consume
{
    /// <summary>
    /// Spends diamonds. The type field is sent as a byte, but it holds ConsumptionType values.
    /// </summary>
    public class ConsumeReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0)]
        public byte type; //消费类型，取值为ConsumptionType枚举中的消费类型.
        /// <summary>
        /// Values run from 1 (EXPAND_CARD_SPACE) to 9 (BUY_GACHA), so they all fit in a byte. A
        /// default of 0 matches no member. Append new members at the end so existing numbers stay
        /// unchanged.
        /// </summary>
        public enum ConsumptionType : Int16
        {
            /// <summary>
            /// 扩充游戏内部人员存储空间.
            /// </summary>
            EXPAND_CARD_SPACE = 1,

            /// <summary>
            /// 扩充游戏内道具存储空间.
            /// </summary>
            EXPAND_ITEM_SPACE,

            /// <summary>
            /// 继续相关消息. 恢复玩家的行动力.
            /// </summary>
            REFILL_ACTION_POINT,

            /// <summary>
            /// 恢复玩家游戏内的挑战次数.
            /// </summary>
            REFILL_CHALLENGE_POINT,

            /// <summary>
            /// 重新转生部队功能.
            /// </summary>
            REBORN,

            /// <summary>
            /// 扩充玩家好友数目.
            /// </summary>
            EXPAND_FRIEND_SPACE,

            /// <summary>
            /// 恢复玩家的讨伐次数.
            /// </summary>
            REFILL_TREASURE_POINT,

            /// <summary>
            /// 恢复玩家的协力气力.
            /// </summary>
            REFILL_COORDINATION_SPIRIT,

            /// <summary>
            /// 抽卡权.
            /// </summary>
            BUY_GACHA
        };

        /// <summary>
        /// This is a fixed flag constant for this request.
        /// </summary>
        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 287050666401902L;
            return DbFlag;
        }
    }
}
