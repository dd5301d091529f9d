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
/// The program as its start runs it, once per test class (IClassFixture): a server stand-in in
/// this process (fresh seed, free port), the engine stand-in with the client's scenes (started
/// once per process; later classes go through the client's own restart, scene 1AppStartup), and
/// the login up to the lobby. The tests of one class share that player.
/// </summary>
public class ClientFixture
{
    static bool started;
    // The server the client talks to; it stays up after its class, until the next class has moved the client away.
    static Microsoft.AspNetCore.Builder.WebApplication web;
    public GameServer.Server Server { get; private set; }

    public ClientFixture()
    {
        Restart();
    }

    /// <summary>A new server stand-in (seed: a seed file, default the stand-in's), the client restarted against it and, with toLobby, logged in.</summary>
    public void Restart(string seed = null, bool toLobby = true)
    {
        Microsoft.AspNetCore.Builder.WebApplication old = web;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = new GameServer.Server(string.Format("https://127.0.0.1:{0}/", port), seed);
        web = GameServer.Program.Start(Server, port);
        if (!started)
        {
            started = true;
            string data = Directory.CreateTempSubdirectory("client").FullName;
            EngineHost.LogHandler = (type, message) => { if (type != LogType.Log || Environment.GetEnvironmentVariable("CLIENT_LOG") != null) Console.WriteLine(type + ": " + message); };
            EngineHost.Reset();
            EngineHost.SetFolders(data, Path.Combine(data, "StreamingAssets"), Path.Combine(data, "cache"), Path.Combine(data, "data"));
            Scenes.Register(Path.Combine(GameServer.Server.RepoRoot, "Assembly-CSharp", "Data"), new Uri(Server.BaseUrl));
            EngineHost.Start();
        }
        else
        {
            // The old server stays up until the client's requests to it are answered.
            Until(() => !Singleton<GameServerService>.Instance.IsRunning, 30);
            Scenes.PointAt(new Uri(Server.BaseUrl));
            Singleton<UIManager>.Instance.LoadScene("1AppStartup");
            Wait(1);
        }
        if (toLobby)
        {
            Until(() => Application.loadedLevelName == "2Login" && Program.Find("Login") != null, 30);
            // The first run passes the terms placeholder with a second touch.
            Until(() => { Program.Click("Login"); return Wait(3, () => Application.loadedLevelName == "4Main"); }, 60);
            Until(() => Singleton<UIManager>.Instance.CurrentPage == UIName.Main, 30);
        }
        if (old != null) old.StopAsync().Wait();
    }

    /// <summary>Runs frames (engine time keeps pace with real time, so requests get their answers) until done() holds.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        Assert.True(Wait(seconds, done), "timed out in scene " + Application.loadedLevelName + ", page " + Singleton<UIManager>.Instance.CurrentPage);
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

}
