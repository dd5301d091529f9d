/*
 * Sends a 32-bit version number under key "a", default 0.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaInfoReq : GameServerReq
    {
        [DefaultValue(0), JsonName("a")]
        public Int32 version;
    }
}
