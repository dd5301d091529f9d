/*
 * Gives an item ID, an item type and an amount as a small JSON record. Its amount is an int, which
 * is wider than the short stack in ItemInfo.
 */
using System;
using System.ComponentModel;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;


namespace DivinaMProtocol.Common
{
    [Serializable]
    public class SimpleItemInfo
    {
        [DefaultValue(0)]
        [JsonName("a")]
        public int m_iItemID;
        
        [JsonName("b")]
        [DefaultValue(0)]
        public short m_iItemType;

        [DefaultValue(0)]
        [JsonName("c")]
        public int m_iAmount;
    }
}
