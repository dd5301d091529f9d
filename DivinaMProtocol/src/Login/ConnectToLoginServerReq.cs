/*
 * Carries the login request: an account, a password, a source type and a protocol version. It also
 * holds the nested Login_Type list of login methods.
 */
using System;
using JsonFx.Serialization;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class ConnectToLoginServerReq : LoginServerReq
    {
        [DefaultValue("")]
        [JsonName("a")]
        public string m_strAccount;

        [JsonName("b")]
        [DefaultValue("")]
        public string m_strPassword;

        [DefaultValue(0)]
        [JsonName("c")]
        public Int16 m_sSourceType;

        [DefaultValue(0)]
        [JsonName("d")]
        public UInt16 m_ProtocolVersion;

        /// <summary>
        /// Members are numbered from 0 (login_FaceBook) to 9 (login_Tencent_Weixin). _GUEST equals
        /// login_UnityID (3) and _ACCOUNT equals login_AccountPassword (2), so a switch cannot list
        /// both an alias and its target as separate cases.
        /// </summary>
        public enum Login_Type
        {
            login_FaceBook,
            login_Twitter,
            login_AccountPassword,
            login_UnityID,
            login_Bilibili_Apple,
            login_Bilibili_Android,
            login_Bilibili_ShareJoy,
            login_Bilibili_UO,
            login_Tencent_QQ,
            login_Tencent_Weixin,
            _GUEST = login_UnityID,              // the device id is account and password
            _ACCOUNT = login_AccountPassword,
        }
    }
}
