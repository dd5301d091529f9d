/*
 * Looks up a player by 32-bit invite code only; no GetDBflag override.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class SearchPlayerReq : GameServerReq
    {
        // 邀请码
        [DefaultValue(0), JsonName("a")]
        public Int32 m_nSearchInviteCode;
    }
}
