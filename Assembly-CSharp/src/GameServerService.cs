using System;
using System.Collections.Generic;
using System.Net;
using DivinaMProtocol;

/// <summary>
/// The game server's request queue: a reply is synced to every module, then handed to the
/// handlers and the callback; system result codes retry, relogin or show their message.
/// </summary>
public class GameServerService : ServerService<GameServerService>
{
    private const int MAX_AUTO_RETRY = 3;

    private readonly List<Action> temporaryRequests = new List<Action>();
    private int retryCount;

    public string Token { get; set; }

    /// <summary>
    /// Version numbers by VersionType number, from SystemSeriesRes.
    /// </summary>
    public Dictionary<string, int> VersionControl { get; set; }

#if UNITY_ANDROID
    private const VersionType RESOURCE_VERSION = VersionType.Version_ResourceAndroid;
#elif UNITY_IPHONE
    private const VersionType RESOURCE_VERSION = VersionType.Version_ResourceIOS;
#else
    private const VersionType RESOURCE_VERSION = VersionType.Version_ResourceDevelop;
#endif

    public int ServerResourcesVersion
    {
        get { return GetVersion(RESOURCE_VERSION); }
    }

    public int GetVersion(VersionType type)
    {
        int version;
        return VersionControl != null && VersionControl.TryGetValue(((short)type).ToString(), out version) ? version : 0;
    }

    /// <summary>
    /// Kept until SendAllTemparoryRequest; the handler then gets that request's response.
    /// </summary>
    public void AddTemparoryCommand(Request req, Action<object> handler, bool isOnce)
    {
        temporaryRequests.Add(() =>
        {
            if (handler != null)
            {
                AddCommandHandler(req.GetType(), handler, 0, isOnce);
            }
            SendCommand(req);
        });
    }

    public void SendAllTemparoryRequest()
    {
        var requests = temporaryRequests.ToArray();
        temporaryRequests.Clear();
        foreach (var send in requests)
        {
            send();
        }
    }

    protected override void ParseServerResponse(RequestCommand cmd, Response res)
    {
        if (res == null)
        {
            ShowRetry(cmd);
            return;
        }

        switch (res.iResultValue)
        {
            case Response_Result.err_DBConnection:
            case Response_Result.err_PreviousProcessing:
            case Response_Result.err_TooFast:
                if (retryCount++ < MAX_AUTO_RETRY)
                {
                    StartCoroutine(BeginSendCommand(cmd));
                }
                else
                {
                    ShowRetry(cmd);
                }
                return;
            case Response_Result.err_InvalidToken:
            case Response_Result.err_ForbitAccount:
            case Response_Result.err_ServerInMaintenance:
            case Response_Result.err_InvalidVersion:
            case Response_Result.err_ServerTimeInCompatible:
                queRequest.Clear();
                lastCommand = null;
                DNMTools.ShowReloginDialog(ConstDataUtil.GetMessage((int)res.iResultValue));
                return;
            case Response_Result.err_DBQuery:
            case Response_Result.err_CommandException:
            case Response_Result.err_NullResponse:
                DNMTools.ShowMessage((int)res.iResultValue);
                NextCommand();
                return;
        }

        var gameRes = res as GameServerRes;
        if (gameRes != null)
        {
            ModuleManager.SyncAll(gameRes);
        }
        ResponseHandler(new ServerServiceEvent { statusCode = HttpStatusCode.OK, data = res }, cmd.serverRequest, cmd.callBackFunction);
        NextCommand();
    }

    protected override void WWWRequestError(Request req, string error)
    {
        base.WWWRequestError(req, error);
        ShowRetry(lastCommand);
    }

    private void ShowRetry(RequestCommand cmd)
    {
        retryCount = 0;
        DNMTools.ShowRetryDialog(go => StartCoroutine(BeginSendCommand(cmd)));
    }

    private void NextCommand()
    {
        retryCount = 0;
        lastCommand = null;
        SendNextCommand();
    }
}
