/*
 * Asks for one activity's setting by 32-bit ID under key "a".
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaSettingReq : GameServerReq
    {
        [DefaultValue(0), JsonName("a")]
        public Int32 activityID;
    }
}
