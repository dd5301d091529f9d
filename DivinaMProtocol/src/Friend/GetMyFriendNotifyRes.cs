/*
 * Friend notices in two lists, 64-bit IDs under "a" and AdventurerInfo entries under "b"; both
 * default to null, so check each before use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using Galnevia.Common;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Friend
{
    public class GetMyFriendNotifyRes : GameServerRes
    {
        [DefaultValue(null), JsonName("a")]
        public List<Int64> m_BeDeletedFriendIDlist;

        [DefaultValue(null), JsonName("b")]
        public List<AdventurerInfo> m_BeConfirmedFriendlist;
    }
}
