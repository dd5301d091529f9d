/*
 * Describes one mail for JSON transfer: a subject, the content, a single attachment given by type,
 * ID and count, and two time values.
 */
using System;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;
using ComponentModel = System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class MailInfo
    {
        /// <summary>
        /// Item is 1 and each later member counts up by one, so Card is 6; no member has the value
        /// 0.
        /// </summary>
        public enum AttachType : byte
        {
            Item = 1,
            Gold,
            Friend_Point,
            Action_Point,
            Diamond,
            Card,
        }
        [ComponentModel.DefaultValue(0)]
        [JsonName("a")]
        public Int64 m_mailID;

        [JsonName("b")]
        [ComponentModel.DefaultValue(null)]
        public string m_Subject;

        [JsonName("c")]
        [ComponentModel.DefaultValue(null)]
        public string m_Content;

        /// <summary>
        /// Held as a raw byte rather than as AttachType, so compare it by casting, as in
        /// (AttachType)m_AttachType == AttachType.Gold. Its default of 0 matches no member.
        /// </summary>
        [ComponentModel.DefaultValue(0)]
        [JsonName("d")]
        public byte m_AttachType;

        [ComponentModel.DefaultValue(0)]
        [JsonName("e")]
        public Int32 m_AttachID;

        [JsonName("f")]
        [ComponentModel.DefaultValue(0)]
        public Int16 m_AttachNum;

        [ComponentModel.DefaultValue(0)]
        [JsonName("g")]
        public Int32 m_RecycleTime;

        [ComponentModel.DefaultValue(0)]
        [JsonName("h")]
        public Int32 m_DeliveryTime;
    }
}
