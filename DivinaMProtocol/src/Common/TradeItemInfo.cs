/*
 * Names one item for a trade by unique ID and item ID, with a short amount. Keys "a" to "c" follow
 * the same order as the first three fields of ItemInfo.
 */
using System;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;
using ComponentModel = System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class TradeItemInfo
    {
        [ComponentModel.DefaultValue(0L)]
        [JsonName("a")]
        public long m_iItemUniqueID;        
        [JsonName("b")]
        [ComponentModel.DefaultValue(0)]
        public int m_iItemID;        
        [JsonName("c")]
        [ComponentModel.DefaultValue(0)]
        public short m_iAmount;        
    }
}
