/*
 * Carries a bug report from the client: version, connection, hardware, OS, screen size, memory,
 * question category, free text, contact address and device names, each under a one-letter JSON
 * key.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    public class BugReportReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string ClientVersion;

        [DefaultValue(0)]
        [JsonName("b")]
        public short ConnectionType;

        [JsonName("c")]
        [DefaultValue("")]
        public string Hardware;

        [DefaultValue("")]
        [JsonName("d")]
        public string OS;

        [DefaultValue(0)]
        [JsonName("e")]
        public short DisplayWidth;

        [DefaultValue(0)]
        [JsonName("f")]
        public short DisplayHeight;

        [DefaultValue(0)]
        [JsonName("g")]
        public int Memory;

        /// <summary>
        /// A raw short; QuestionType in Enum.cs has the same short underlying type, so its values
        /// can be cast into this field.
        /// </summary>
        [DefaultValue(0)]
        [JsonName("h")]
        public short QuestionType;

        [JsonName("i")]
        [DefaultValue("")]
        public string Description;

        [JsonName("j")]
        [DefaultValue("")]
        public string ContactMail;

        [DefaultValue(0)]
        [JsonName("k")]
        public int GraphMemory;

        [JsonName("l")]
        [DefaultValue("")]
        public string DeviceType;

        [DefaultValue("")]
        [JsonName("m")]
        public string DeviceName;

        public override long GetDBflag()
        {
            // Mask of NAME (1) and EXP (8), giving 9.
            long col =
                (long)PLAYER_DB_COLUMN.NAME |
                (long)PLAYER_DB_COLUMN.EXP;

            return col;
        }
    }
}
