/*
 * Reply with the GuildDataInfo under "a", null by default.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class UpdateGuildBoardByIDRes : GameServerRes
    {
        // 刚刚创建的公会资料
        [JsonName("a"), DefaultValue(null)]
        public GuildDataInfo GuildData;
    }
}
