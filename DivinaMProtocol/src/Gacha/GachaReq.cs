/*
 * Gacha request whose activity ID and multi flag lack JsonName, so their field names are the keys;
 * the coupon sequence uses "c".
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Gacha
{
    public class GachaReq : GameServerReq
    {
        public Int32 activityID = 0;
        public Boolean useMulit;

        [DefaultValue(0), JsonName("c")]
        public Int64 i64GachaCouponSeq = 0;

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 286974749442264L;
            return DbFlag;
        }
    }
}
