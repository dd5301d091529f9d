/*
 * Request to enhance one card: the target card's UID, a list of TradeItemInfo materials and a
 * one-byte enhance type, under keys "a", "b" and "c".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Card
{
    public class EnhanceCardReq : GameServerReq
    {
        // 对应道具UID
        [DefaultValue(0L), JsonName("a")]
        public Int64 Target;

        // 对应道具UID
        [DefaultValue(null), JsonName("b")]
        public List<TradeItemInfo> MaterialList; //强化材料列表

        [DefaultValue(0), JsonName("c")]
        // 强化类型
        public byte EnhanceType; 

        /// <summary>
        /// Fixed flag value, the same 128 that GalleryMaterializeReq returns.
        /// </summary>
        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 128L;
            return DbFlag;
        }
    }
}
