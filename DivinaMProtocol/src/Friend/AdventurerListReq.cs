/*
 * Field-less request whose GetDBflag returns the constant 8.
 */
using System;
using Galnevia.Common;

namespace DivinaMProtocol.Friend
{
    public class AdventurerListReq : GameServerReq
    {
        public override Int64 GetDBflag()
        {
            return 8L;
        }
    }
}
