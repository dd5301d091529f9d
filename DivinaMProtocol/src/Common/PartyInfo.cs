/*
 * Describes a party as a group number plus a list of member IDs, for JSON transfer.
 */
using System;
using System.Collections.Generic;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;
using ComponentModel = System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class PartyInfo
    {
        /// <summary>
        /// Nothing in this class checks Members against this limit, and Members itself defaults to
        /// null.
        /// </summary>
        public static readonly int MAX_PARTY_MEMBER = 4;
        [JsonName("a")]
        [ComponentModel.DefaultValue(0)]
        public byte PartyGroup;

        [JsonName("b")]
        [ComponentModel.DefaultValue(null)]
        public List<Int64> Members;
    }
}
