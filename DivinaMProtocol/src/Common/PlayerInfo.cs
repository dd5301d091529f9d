/*
 * Carries a player's account state as one JSON-serializable object: identity, currencies,
 * progress, login counters, invite data, and several point and time values. Each stored property
 * maps to a short key, from "a" up to two-letter keys. Four strings, PushToken, LoginToken, IP and
 * UnityID, are marked JsonIgnore and stay out of the JSON. Clone gives a separate copy that
 * callers can change without touching the original.
 */
using System;
using System.ComponentModel;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;


namespace DivinaMProtocol.Common
{
    [Serializable]
    public class PlayerInfo : ICloneable
    {
        /// <summary>
        /// The keys skip some letters (d, r, w, aq, ar), so they are unique within the class but
        /// not contiguous; a new property needs a key that is not already listed. DefaultValue only
        /// annotates a property and does not set it, so a new PlayerInfo has a null Name, not an
        /// empty string.
        /// </summary>
        [JsonName("a")]
        [DefaultValue("")]
        public string Name { get; set; } 
        
        [JsonName("b")]
        [DefaultValue(0)]
        public short ActionPoint { get; set; }

        [JsonName("c")]
        [DefaultValue(0)]
        public int ActionUpdateTime { get; set; } 

        [DefaultValue(0)]
        [JsonName("e")]
        public int Exp { get; set; }

        [JsonName("f")]
        [DefaultValue(0)]
        public short FriendPoint { get; set; }      
        
        [JsonName("g")]
        [DefaultValue(0)]
        public int Consumption { get; set; }

        [DefaultValue(0)]
        [JsonName("h")]
        public int DiamondIOS { get; set; }

        [JsonName("i")]
        [DefaultValue(0)]
        public int Gold { get; set; }

        [JsonName("j")]
        [DefaultValue(0)]
        public int Progress { get; set; }

        [DefaultValue(0)]
        [JsonName("k")]
        public int ProgressElite { get; set; }

        [JsonName("l")]
        [DefaultValue(0)]
        public short ContinuousLogin { get; set; }
        
        [DefaultValue(0)]
        [JsonName("m")]
        public int LastLoginTime { get; set; }

        [DefaultValue(0)]
        [JsonName("n")]
        public int InviteCode { get; set; }

        [DefaultValue(0)]
        [JsonName("o")]
        public short ExtraFriendSpace { get; set; }

        [DefaultValue(0)]
        [JsonName("p")]
        public short ExtraItemSpace { get; set; }

        [DefaultValue(0)]
        [JsonName("q")]
        public short ExtraCardSpace { get; set; }

        [DefaultValue(0)]
        [JsonName("s")]
        public short AccumulateLogin { get; set; }

        [DefaultValue(0)]
        [JsonName("t")]
        public Int64 InviterID { get; set; }

        [DefaultValue(0)]
        [JsonName("u")]
        public short InvitedNumber { get; set; }

        [DefaultValue(0)]
        [JsonName("v")]
        public short HighestInviter { get; set; }

        [DefaultValue(0)]
        [JsonName("x")]
        public int SurvivalPoint { get; set; }

        [DefaultValue(0)]
        [JsonName("y")]
        public int SurvivalWins { get; set; }

        [DefaultValue("")]
        [JsonName("z")]
        public string StageTreasure { get; set; }

        [JsonName("aa")]
        [DefaultValue(0L)]
        public Int64 AgentUID { get; set; }

        [JsonName("ab")]
        [DefaultValue(0)]
        public Int32 CoordinationPoint { get; set; }

        [JsonName("ac")]
        [DefaultValue(0)]
        public Int16 CoordinationLevel { get; set; }

        /// <summary>
        /// This is an sbyte, so unlike the byte counters in this class it ranges from -128 to 127.
        /// </summary>
        [JsonName("ad")]
        [DefaultValue(0)]
        public sbyte CoordinationSpirit { get; set; }

        [DefaultValue(0)]
        [JsonName("ae")]
        public Int32 CoordinationUpdateTime { get; set; }

        [DefaultValue(0)]
        [JsonName("af")]
        public Int16 CoordinationKilled { get; set; }

        [JsonName("ag")]
        [DefaultValue(0)]
        public Int32 FeverPoint { get; set; }

        /// <summary>
        /// DefaultValue(1) does not set the value: a new PlayerInfo has AttendanceCount 0 until it
        /// is assigned or read from JSON that holds it.
        /// </summary>
        [JsonName("ah")]
        [DefaultValue(1)]
        public byte AttendanceCount { get; set; }

        [DefaultValue(0)]
        [JsonName("ai")]
        public byte DeadCount { get; set; }

        [DefaultValue(0)]
        [JsonName("aj")]
        public int TreasurePoint { get; set; }

        [DefaultValue(0)]
        [JsonName("ak")]
        public Int32 TreasureUpdateTime { get; set; }

        [JsonName("al")]
        [DefaultValue("")]
        public string TreasureItem { get; set; }

        /// <summary>
        /// Same as AttendanceCount: it starts at 0 despite DefaultValue(1).
        /// </summary>
        [DefaultValue(1)]
        [JsonName("am")]
        public byte VIPAttendanceCount { get; set; }

        [DefaultValue(0)]
        [JsonName("an")]
        public int FreeDiamond { get; set; }

        [DefaultValue(0)]
        [JsonName("ao")]
        public int MonthConsumption { get; set; }

        [DefaultValue(0)]
        [JsonName("ap")]
        public int DiamondAndroid { get; set; }

        [JsonName("as")]
        [DefaultValue(0)]
        public int OmniChip { get; set; }

        [JsonName("at")]
        [DefaultValue("")]
        public string Note { get; set; }

        /// <summary>
        /// PushToken, LoginToken, IP and UnityID carry JsonIgnore, so they are left out of the JSON
        /// and must be filled by other code.
        /// </summary>
        [JsonIgnore]
        [DefaultValue("")]
        public string PushToken { get; set; }

        [JsonIgnore]
        [DefaultValue("")]
        public string LoginToken { get; set; }

        [JsonIgnore]
        [DefaultValue("")]
        public string IP { get; set; }

        [DefaultValue("")]
        [JsonIgnore]
        public string UnityID { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. That is enough here because every property is
        /// either a value type or an immutable string, so the copy shares no mutable state with the
        /// original. It returns object, so callers cast the result to PlayerInfo.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
