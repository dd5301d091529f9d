/*
 * Pairs an empty request with a response that gives an account name and an int expire time for
 * inheritance.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class InheritanceAccountInfoReq : LoginServerReq
    {


    }
    public class InheritanceAccountInfoRes : LoginServerRes
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string Account;

        [JsonName("b")]
        [DefaultValue(0)]
        public int InheritanceExpireTime;
    }
}
