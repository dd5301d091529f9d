/*
 * Charge verification request carrying a trade number under "t" and an integer price under "p";
 * GetDBflag returns a fixed constant.
 */
using System;
using Galnevia.Common;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Consume
{
    public class BiliUOChargeVerifyReq : GameServerReq
    {
        [JsonName("t")]
        public string trade_no;
        [JsonName("p")]
        public Int32 price;

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 8246337208424L;
            return DbFlag;
        }
    }
}
