/*
 * Reply with a GuildDataInfo under "a" that defaults to null.
 */
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class CreateGuildRes : GameServerRes
    {
        // 刚刚创建的公会资料
        [JsonName("a"), DefaultValue(null)]
        public GuildDataInfo myGuild;
    }
}
