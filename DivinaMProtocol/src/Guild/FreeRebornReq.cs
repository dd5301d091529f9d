/*
 * Carries one 64-bit guild ID under "a" and keeps the inherited GetDBflag.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class FreeRebornReq : GameServerReq
    {
        [DefaultValue(0L), JsonName("a")]
        // 公会ID
        public Int64 GuildID;
    }
}
