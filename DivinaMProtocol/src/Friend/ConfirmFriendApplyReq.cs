/*
 * Accepts a friend application from the player ID under "a"; GetDBflag returns a fixed constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class ConfirmFriendApplyReq : GameServerReq
    {
        [DefaultValue(0L), JsonName("a")]
        public Int64 m_nPlayerID;

        public override Int64 GetDBflag()
        {
            return 8192L;
        }
    }
}
