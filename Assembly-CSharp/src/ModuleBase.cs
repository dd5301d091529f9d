using System;
using DivinaMProtocol;

/// <summary>
/// Base of the game modules: one instance each, registered with ModuleManager when made; requests
/// go through the game server service.
/// </summary>
public abstract class ModuleBase<T> : IModule where T : ModuleBase<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                ModuleManager.Register(instance);
            }
            return instance;
        }
    }

    public virtual void Initialize()
    {
    }

    public virtual void Startup()
    {
    }

    public virtual void UpdateSyncData(GameServerRes res)
    {
    }

    public virtual void PassDay()
    {
    }

    public virtual void ResetDaily()
    {
    }

    public virtual void Dispose()
    {
    }

    /// <summary>
    /// The handler gets the response of every TReq request sent by anyone.
    /// </summary>
    protected void RegisterCommandHandler<TReq>(Action<object> handler) where TReq : Request
    {
        Singleton<GameServerService>.Instance.AddCommandHandler<TReq>(handler);
    }

    protected void PopupError(Response_Result result)
    {
        DNMTools.ShowMessage((int)result);
    }

    public void SendCommand(Request req, Action<ServerServiceEvent> callback = null, bool putOnTheFirstPosition = false)
    {
        Singleton<GameServerService>.Instance.SendCommand(req, callback, putOnTheFirstPosition);
    }
}
