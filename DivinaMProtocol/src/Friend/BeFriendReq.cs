/*
 * Names the target by 32-bit invite code under "a" and 64-bit identify under "b", each defaulting
 * to 0; GetDBflag returns a constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class BeFriendReq : GameServerReq
    {
        // 邀请码
        [DefaultValue(0), JsonName("a")]
        public Int32 m_nTargetInviteCode;

        // identify
        [DefaultValue(0L), JsonName("b")]
        public Int64 m_nTargetIdentify;

        public override Int64 GetDBflag()
        {
            return 12288L;
        }
    }
}
