using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as its start runs it: a server stand-in in this process (fresh seed, free port),
/// the engine stand-in with the client's scenes, and the login up to the lobby. Shared by the
/// tests of the "client" collection, which run one after another on the same logged-in player.
/// </summary>
public class ClientFixture : IDisposable
{
    public readonly GameServer.Server Server;
    readonly Microsoft.AspNetCore.Builder.WebApplication web;

    public ClientFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = new GameServer.Server(string.Format("https://127.0.0.1:{0}/", port));
        web = GameServer.Program.Start(Server, port);

        string data = Directory.CreateTempSubdirectory("client").FullName;
        EngineHost.LogHandler = (type, message) => { if (type != LogType.Log) Console.WriteLine(type + ": " + message); };
        EngineHost.Reset();
        EngineHost.SetFolders(data, Path.Combine(data, "StreamingAssets"), Path.Combine(data, "cache"), Path.Combine(data, "data"));
        Scenes.Register(Path.Combine(GameServer.Server.RepoRoot, "003_DivinaMProtocol", "Data"), new Uri(Server.BaseUrl));
        EngineHost.Start();
        Until(() => Application.loadedLevelName == "2Login" && Program.Find("Login") != null, 30);
        // The first run passes the terms placeholder with a second touch.
        Until(() => { Program.Click("Login"); return Wait(3, () => Application.loadedLevelName == "4Main"); }, 60);
        Until(() => Singleton<UIManager>.Instance.CurrentPage == UIName.Main, 30);
    }

    /// <summary>Runs frames (engine time keeps pace with real time, so requests get their answers) until done() holds.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        Assert.True(Wait(seconds, done), "timed out");
    }

    public static bool Wait(float seconds, Func<bool> done = null)
    {
        var clock = Stopwatch.StartNew();
        for (long frame = 1; clock.Elapsed.TotalSeconds < seconds; frame++)
        {
            EngineHost.Frame(1f / 30f);
            if (done != null && done()) return true;
            long due = frame * 1000 / 30 - clock.ElapsedMilliseconds;
            if (due > 0) Thread.Sleep((int)due);
        }
        return done == null;
    }

    /// <summary>Sends a request through the module and runs frames until its answer is handled.</summary>
    public static T Answer<T>(Action<Action<ServerServiceEvent>> send) where T : class
    {
        T answer = null;
        send(evt => answer = evt.data as T);
        Until(() => answer != null, 30);
        return answer;
    }

    public void Dispose()
    {
        EngineHost.Quit();
        web.StopAsync().Wait();
    }
}

[CollectionDefinition("client")]
public class ClientCollection : ICollectionFixture<ClientFixture>
{
}
