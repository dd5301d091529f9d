/*
 * Sends an int invite code and a unique account string; the response returns a unique account
 * string under key "a".
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class TransferInviteCodeToUniqueIDReq : LoginServerReq
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public int inviteCode;
        [DefaultValue("")]
        [JsonName("b")]
        public string UniqueAccount;
    }
    public class TransferInviteCodeToUniqueIDRes : LoginServerRes
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string UniqueAccount;
    }
}
