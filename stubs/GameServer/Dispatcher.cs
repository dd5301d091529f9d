// Stand-in for the game servers' command routing: handlers by request type, registered by the
// area files (Handlers/*.cs), each an IArea found at start.
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;

namespace GameServer
{
    /// <summary>
    /// One area of the servers (login, player, lobby...): registers its handlers.
    /// </summary>
    public interface IArea
    {
        void Register(Dispatcher dispatcher);
    }

    public class Dispatcher
    {
        internal class Entry
        {
            public Func<Context, Request, Response> Run;
            public bool NeedsCharacter;
        }

        readonly Dictionary<Type, Entry> entries = new Dictionary<Type, Entry>();

        /// <summary>
        /// A game request reaches its handler only with a logged-in account, and, unless
        /// needsCharacter is false, one that has its character.
        /// </summary>
        public void On<T>(Func<Context, T, Response> handler, bool needsCharacter = true) where T : Request
        {
            entries.Add(typeof(T), new Entry { Run = (c, r) => handler(c, (T)r), NeedsCharacter = needsCharacter });
        }

        internal Entry Find(Type type)
        {
            Entry entry;
            entries.TryGetValue(type, out entry);
            return entry;
        }
    }

    /// <summary>
    /// What a handler works with: the server, the caller's account (null for login requests) and
    /// the time of the request.
    /// </summary>
    public class Context
    {
        public Server Server;
        public Player Player;
        public int Now;

        public State State
        {
            get { return Server.State; }
        }

        /// <summary>Number of the server's day a time falls in.</summary>
        public int Day(int time)
        {
            return (time + State.TimeZone * 3600) / 86400;
        }

        /// <summary>
        /// Sets a PlayerInfo member (named as the notice type) and tells the client in the reply.
        /// </summary>
        public void SetInfo(GameServerRes res, NotifyPlayInfo.NotifyType type, object value)
        {
            var property = typeof(PlayerInfo).GetProperty(type.ToString());
            property.SetValue(Player.Info, Convert.ChangeType(value, property.PropertyType));
            if (res.PlayerNotifyInfo == null)
            {
                res.PlayerNotifyInfo = new NotifyPlayInfo();
            }
            res.PlayerNotifyInfo.Add(type, Convert.ToString(value));
        }
    }
}
