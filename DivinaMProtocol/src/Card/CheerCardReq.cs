/*
 * Request naming a main card and a helper card by 64-bit unique IDs under JSON keys "a" and "b";
 * unlike the other card requests, its GetDBflag returns 0.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
    public class CheerCardReq : GameServerReq
    {
        // 主卡UID
        [DefaultValue(0L), JsonName("a")]
        public Int64 MainCardUid;

        // 助卡UID
        [DefaultValue(0L), JsonName("b")]
        public Int64 CheerCardUid; 

        public override Int64 GetDBflag()
        {
            return 0L;
        }
    }
}
