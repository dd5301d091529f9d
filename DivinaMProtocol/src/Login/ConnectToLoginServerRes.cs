/*
 * Returns the login result as a token, a URI string and an account string, each under a one-letter
 * key, on top of the LoginServerRes base.
 */
using JsonFx.Serialization;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Login
{
    public class ConnectToLoginServerRes : LoginServerRes
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string Token;

        [DefaultValue("")]
        [JsonName("b")]
        public string m_strUri;
        
        [JsonName("c")]
        [DefaultValue("")]
        public string m_strAccount;

    }
}
