/*
 * Static tuning values for social features; intervals are in seconds, e.g. 30 * 60 = 1800 for
 * invite code history, 3 * 60 = 180 for the apply list.
 */
using System;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// Members are static readonly rather than const, so their values are read at run time.
    /// </summary>
    public static class SocialCommonData
    {
        // 邀请码历史请求时间间隔（秒）
        public static readonly Int32 AdventurerRequestTimeInterval = 30 * 60;

        // 邀请码历史保存上限
        public static readonly Int32 AdventurerListLimit = 15;

        // 邀请码历史保存下限
        // 如果历史数量低于下限，会重新请求
        // 无视时间限制
        public static readonly Int32 AdventurerListMinimum = 5;

        // 好友数量显示（n -> n）
        public static readonly Int32 FriendLimitInPrepareBattle = 10;

        // 冒险者数量显示（n -> n）
        public static readonly Int32 AdventurerLimitInPrepareBattle = 5;

        // 申请列表时间间隔（秒）
        public static readonly Int32 ApplyListRequestTimeInterval = 3 * 60;

        // 获得好友通知请求时间间隔（秒）
        public static readonly Int32 FriendNotifyRequestTimeInterval = 1 * 60;

        // 领取好友AP证取得上限时间间隔（秒）
        public static readonly Int32 ComplimentaryAPRequestTimeInterval = 1 * 60;
    }
}
