/*
 * Reply with a version under "a" and a GachaActivityInfo list under "b"; the request also keys its
 * version "a".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaInfoRes : GameServerRes
    {
        [DefaultValue(0), JsonName("a")]
        public Int32 version;

        [JsonName("b")]
        public List<GachaActivityInfo> activities;
    }
}
