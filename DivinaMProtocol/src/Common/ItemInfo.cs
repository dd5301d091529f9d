/*
 * Describes one item stack in a form JsonFx can serialize, writing each field under a one-letter
 * key, and offers a field-by-field copy.
 */
using System;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;
using ComponentModel = System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class ItemInfo
    {
        [ComponentModel.DefaultValue(0L)]
        [JsonName("a")]
        public long m_iUniqueID;        
        [JsonName("b")]
        [ComponentModel.DefaultValue(0)]
        public int m_iItemID;        
        [JsonName("c")]
        [ComponentModel.DefaultValue(0)]
        public short m_iStack;        
        [JsonName("d")]
        [ComponentModel.DefaultValue(0)]
        public int m_iUpdateTime;
        /// <summary>
        /// Copies the four fields by hand. A field added to the class stays at its default in
        /// copies unless it is also added here.
        /// </summary>
        public ItemInfo Clone()
        {
            return new ItemInfo()
            {
                m_iUniqueID = this.m_iUniqueID,
                m_iItemID = this.m_iItemID,
                m_iStack = this.m_iStack,
                m_iUpdateTime = this.m_iUpdateTime,
            };
        }
    }
}
