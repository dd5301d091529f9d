/*
 * Answers with a GVGDailyMatchInfo, which lists rival guilds and their members, under key a.
 */
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.GVG
{
    public class GVGGetSignUpInfoRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public GVGDailyMatchInfo DailyMatchInfo;
    }
}
