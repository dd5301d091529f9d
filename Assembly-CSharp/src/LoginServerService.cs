using System;
using System.Collections.Generic;
using System.Net;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Login;

/// <summary>
/// The login server's request queue and the regions read from the region file; choosing a region
/// points the service at the stored login address.
/// </summary>
public class LoginServerService : ServerService<LoginServerService>
{
#if UNITY_ANDROID
    private static readonly UInt16 protocolVersion = CommonData.protocolVersion_Android;
#elif UNITY_IPHONE
    private static readonly UInt16 protocolVersion = CommonData.protocolVersion_IOS;
#else
    private static readonly UInt16 protocolVersion = CommonData.protocolVersion_Galnevia;
#endif

    private RegionSetting currentRegion;

    public List<RegionSetting> ListRegion = new List<RegionSetting>();

    public RegionSetting CurrentRegion
    {
        get { return currentRegion; }
        set
        {
            currentRegion = value;
            ServerUrl = Config.LoginServerURL;
        }
    }

    public void ClearRegionSetting()
    {
        ListRegion.Clear();
    }

    public void RegistNewRegion(RegionSetting setting)
    {
        ListRegion.Add(setting);
    }

    public RegionSetting isCurrentIPCorrect(string ip)
    {
        return ListRegion.Find(r => r.Url == ip);
    }

    public RegionSetting GetValidRegion()
    {
        return ListRegion.Count > 0 ? ListRegion[0] : null;
    }

    public void Login(ConnectToLoginServerReq.Login_Type type, string account, string password, Action<ServerServiceEvent> callback)
    {
        var req = new ConnectToLoginServerReq
        {
            m_strAccount = account,
            m_strPassword = password,
            m_sSourceType = (Int16)type,
            m_ProtocolVersion = protocolVersion,
            m_sDeviceVersion = DNMTools.GetDeviceVersion()
        };
        SendCommand(req, callback);
    }

    /// <summary>
    /// The login callers read the reply without a null check, so an unreadable reply offers a
    /// retry instead of reaching them.
    /// </summary>
    protected override void ParseServerResponse(RequestCommand cmd, Response res)
    {
        if (res == null)
        {
            ShowRetry(cmd);
            return;
        }
        ResponseHandler(new ServerServiceEvent { statusCode = HttpStatusCode.OK, data = res }, cmd.serverRequest, cmd.callBackFunction);
        lastCommand = null;
        SendNextCommand();
    }

    protected override void WWWRequestError(Request req, string error)
    {
        base.WWWRequestError(req, error);
        ShowRetry(lastCommand);
    }

    private void ShowRetry(RequestCommand cmd)
    {
        DNMTools.ShowRetryDialog(go => StartCoroutine(BeginSendCommand(cmd)));
    }
}
