/*
 * Request to evolve a target card whose materials are plain 64-bit UIDs, not the TradeItemInfo
 * entries EnhanceCardReq sends; GetDBflag returns a fixed constant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
    public class EvolveCardReq : GameServerReq
    {
        // 对应道具UID
        [DefaultValue(0L), JsonName("a")]
        public Int64 Target;

        // 对应道具UID
        [DefaultValue(null), JsonName("b")]
        public List<Int64> MaterialList;

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 33554560L;
            return DbFlag;
        }
    }
}
