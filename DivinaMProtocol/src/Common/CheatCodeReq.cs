/*
 * Sends a content string under key a, with no declared default; GetDBflag sets every column bit.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    public class CheatCodeReq : GameServerReq
    {
        [JsonName("a")]
        public string m_sContent;

        public override long GetDBflag()
        {
            return long.MaxValue;
        }
    }
}
