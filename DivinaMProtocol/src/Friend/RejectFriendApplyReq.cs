/*
 * Names the applicant to reject by 64-bit player ID under "a".
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class RejectFriendApplyReq : GameServerReq
    {
        [DefaultValue(0L), JsonName("a")]
        public Int64 m_nPlayerID;
    }
}
