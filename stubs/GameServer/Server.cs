// Stand-in for the game's login and game servers: reads a request frame of the project's
// DefaultSerializer<ICommand>, runs its handler on the in-memory state and writes the reply frame.
// Usable in-process (HandleFrame) without the https host (Program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DivinaMProtocol;
using Galnevia.Common;

namespace GameServer
{
    public partial class Server
    {
        public static readonly string RepoRoot = typeof(Server).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value;
        public static readonly string DefaultSeed = Path.Combine(RepoRoot, "stubs", "GameServer", "seed.json");

        readonly DefaultSerializer<ICommand> serializer = new DefaultSerializer<ICommand>();
        readonly Dispatcher dispatcher = new Dispatcher();
        readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
        Player lastPlayer;
        readonly DateTimeOffset started = DateTimeOffset.UtcNow;

        public State State { get; private set; }
        /// <summary>This stand-in's address, "https://127.0.0.1:PORT/".</summary>
        public string BaseUrl { get; private set; }

        /// <summary>"127.0.0.1:PORT".</summary>
        public string Host
        {
            get { return new Uri(BaseUrl).Authority; }
        }

        public Server(string baseUrl, string seedPath = null)
        {
            BaseUrl = baseUrl;
            State = State.Load(seedPath ?? DefaultSeed);
            foreach (Type type in typeof(Server).Assembly.GetTypes())
            {
                if (typeof(IArea).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ((IArea)Activator.CreateInstance(type)).Register(dispatcher);
                }
            }
        }

        /// <summary>
        /// Reply frame for a request frame. token names the session (the game address holds it);
        /// null means the last account logged in, or the seed's first one before any login.
        /// </summary>
        public byte[] HandleFrame(byte[] frame, string token = null)
        {
            var req = (Request)serializer.DeSerialize(frame);
            lock (this)
            {
                Response res = Dispatch(req, token);
                Console.WriteLine("{0} -> {1}", req.GetType().Name, res.iResultValue);
                return serializer.Serialize(res).ToByteArray();
            }
        }

        /// <summary>
        /// Opens a game session for the account; its token goes into the game address.
        /// </summary>
        public string OpenSession(Player player)
        {
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = lastPlayer = player;
            return token;
        }

        /// <summary>
        /// An empty reply of the request's Res type (same namespace, "Req" -> "Res") with a result.
        /// </summary>
        public static Response Reply(Request req, Response_Result result)
        {
            string name = req.GetType().FullName;
            Type type = req.GetType().Assembly.GetType(name.Substring(0, name.Length - 3) + "Res");
            var res = type != null && typeof(Response).IsAssignableFrom(type) ? (Response)Activator.CreateInstance(type) : new Response();
            res.iResultValue = result;
            return res;
        }

        Response Dispatch(Request req, string token)
        {
            Dispatcher.Entry entry = dispatcher.Find(req.GetType());
            if (entry == null)
            {
                Console.WriteLine("No handler for " + req.GetType().FullName);
                return Reply(req, Response_Result.err_CommandException);
            }
            Player player = null;
            if (req is GameServerReq)
            {
                if (token == null)
                {
                    player = lastPlayer ?? State.Players.FirstOrDefault();
                }
                else
                {
                    sessions.TryGetValue(token, out player);
                }
                if (player == null)
                {
                    return Reply(req, Response_Result.err_InvalidToken);
                }
                if (entry.NeedsCharacter && player.Info == null)
                {
                    return Reply(req, Response_Result.err_CanNotGetPlayerData);
                }
            }
            var context = new Context { Server = this, Player = player, Now = (int)(State.Clock == null ? DateTimeOffset.UtcNow : State.Clock.Value + (DateTimeOffset.UtcNow - started)).ToUnixTimeSeconds() };
            return entry.Run(context, req);
        }
    }
}
