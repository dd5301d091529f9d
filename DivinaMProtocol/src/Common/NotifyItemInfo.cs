/*
 * Specializes NotifyInfo<long> for items, naming four change kinds from Add (0) to Delete (3) and
 * the affected item's unique ID under key a.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class NotifyItemInfo : NotifyInfo<long>
    {
        public enum NotifyType : short
        {
            Add,
            Stack,
            UpdateTime,
            Delete
        }

        [DefaultValue(0)]
        [JsonName("a")]
        public long ItemUniqueID;
    }
}
