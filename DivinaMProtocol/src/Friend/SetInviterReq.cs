/*
 * Sets the inviter from a 32-bit invite code under "a", defaulting to 0; GetDBflag returns a fixed
 * constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class SetInviterReq : GameServerReq
    {
        // 设置的邀请码
        [DefaultValue(0), JsonName("a")]
        public Int32 m_nInviteCode;

        public override Int64 GetDBflag()
        {
            return 266248L;
        }
    }
}
