// Stand-in for the game's login server: patch and page addresses, the app version check and the
// login (guest or account), which opens a game session on this stand-in.
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Login;

namespace GameServer
{
    class LoginArea : IArea
    {
        // Each device version with the protocol version its client sends.
        static readonly Dictionary<string, ushort> protocols = new Dictionary<string, ushort>
        {
            { CommonData.AppVersion_Android, CommonData.protocolVersion_Android },
            { CommonData.AppVersion_IOS, CommonData.protocolVersion_IOS },
            { CommonData.AppVersion_Galnevia, CommonData.protocolVersion_Galnevia },
        };

        public void Register(Dispatcher d)
        {
            d.On<RetreivePatchUrlReq>((c, req) =>
            {
                string site = c.Server.BaseUrl;
                return new RetreivePatchUrlRes
                {
                    iResultValue = Response_Result.SUCCESS,
                    Url = c.Server.Host,
                    AnnounceUrl = site + "announce.html",
                    TermsOfStoreUrl = site + "terms_of_store.html",
                    ContanctUsUrl = site + "contact_us.html",
                    TermsOfUseUrl = site + "terms_of_use.html",
                    AppStoreUrl = site + "app_store.html",
                    AndroidStoreUrl = site + "android_store.html",
                };
            });
            d.On<ApplicationVersionCheckReq>((c, req) => Server.Reply(req, protocols.ContainsKey(req.m_sDeviceVersion ?? "") ? Response_Result.SUCCESS : Response_Result.VERSION_IS_NOT_MATCH));
            d.On<ConnectToLoginServerReq>(Connect);
        }

        /// <summary>
        /// A known account must give its password; an unknown one takes the seed's account that
        /// has no name yet, else gets a new account with no character.
        /// </summary>
        static Response Connect(Context c, ConnectToLoginServerReq req)
        {
            ushort protocol;
            if (!protocols.TryGetValue(req.m_sDeviceVersion ?? "", out protocol) || protocol != req.m_ProtocolVersion)
            {
                return Server.Reply(req, Response_Result._GAME_VISION_NOT_MATCH);
            }
            Player player = c.State.Players.Find(p => p.Account == req.m_strAccount);
            if (player == null)
            {
                player = c.State.Players.Find(p => string.IsNullOrEmpty(p.Account));
                if (player == null)
                {
                    c.State.Players.Add(player = new Player());
                }
                player.Account = req.m_strAccount;
                player.Password = req.m_strPassword;
            }
            else if (player.Password != req.m_strPassword)
            {
                return Server.Reply(req, Response_Result._ACCOUNT_PASSWORD_WRONG);
            }
            string token = c.Server.OpenSession(player);
            return new ConnectToLoginServerRes
            {
                iResultValue = Response_Result.SUCCESS,
                Token = token,
                m_strUri = c.Server.BaseUrl + "g/" + token + "/",
                m_strAccount = player.Account,
            };
        }
    }
}
