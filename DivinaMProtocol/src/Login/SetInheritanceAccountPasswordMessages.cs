/*
 * Sends a password and an account for inheritance and gets back an int expire time. The expire
 * time sits under key "a" here but under "b" in InheritanceAccountInfoRes.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class SetInheritanceAccountPasswordReq : LoginServerReq
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string Password;
        [JsonName("b")]
        [DefaultValue("")]
        public string Account;
    }
    public class SetInheritanceAccountPasswordRes : LoginServerRes
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public int InheritanceExpireTime;
    }
}
