/*
 * Selects an agent by 64-bit identify under "a", defaulting to 0; GetDBflag returns a fixed
 * constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class SetPlayerAgentReq : GameServerReq
    {
        // 使用此agent（postCode、host、md5、password等信息）
        [JsonName("a"), DefaultValue(0L)]
        public Int64 m_iAgentIdentify;

        public override Int64 GetDBflag()
        {
            return 33554432L;
        }
    }
}
