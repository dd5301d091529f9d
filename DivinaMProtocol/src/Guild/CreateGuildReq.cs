/*
 * Creation request with a name under "a", defaulting to empty, and a 16-bit type under "b";
 * GetDBflag returns a fixed constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class CreateGuildReq : GameServerReq
    {
        // 公会名称
        [DefaultValue(""), JsonName("a")]
        public String Name;

        // 公会类型
        [JsonName("b"), DefaultValue(0)]
        public Int16 Type;

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 137L;
            return DbFlag; ;
        }
    }
}
