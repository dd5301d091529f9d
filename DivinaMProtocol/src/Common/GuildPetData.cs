/*
 * State of one guild pet: the owning guild's ID, an m_ConstdataID number, accumulated experience
 * as a long and a lock flag, under JSON keys a to d. GetGuildPetRes, FeedGuildPetRes and
 * SelectGuildPetRes carry it.
 */
using System;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Common
{
    /// <summary>
    /// 公会神兽数据
    /// </summary>
    [System.Serializable]
    public class GuildPetData
    {
        [DefaultValue(0)]
        [JsonName("a")]
        public long m_GuildID
        {
            get;
            set;
        }
        [DefaultValue(0)]
        [JsonName("b")]
        public int m_ConstdataID
        {
            get;
            set;
        }
        [DefaultValue(0)]
        [JsonName("c")]
        public long m_Exp
        {
            get;
            set;
        }
        [DefaultValue(false)]
        [JsonName("d")]
        public bool m_Lock
        {
            get;
            set;
        }
    }
}
