/*
 * Pairs a request that sends an account, its password and a new device account with a response
 * that adds nothing to LoginServerRes.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class InheritOthersAccountReq : LoginServerReq
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string Account;
        [JsonName("b")]
        [DefaultValue("")]
        public string Password;
        [DefaultValue("")]
        [JsonName("c")]
        public string NewDeviceAccount;
    }
    public class InheritOthersAccountRes : LoginServerRes
    {
    }
}
