/*
 * Sends a new player's name, actor index, Unity ID and activation code. The response carries the
 * created PlayerInfo and PlayerPVPInfo.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Player
{
    public class CreatePlayerReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string Name;
        [DefaultValue(0)]
        [JsonName("b")]
        public byte ActorIndex;
        [DefaultValue("")]
        [JsonName("c")]
        public string UnityID;
        [DefaultValue("")]
        [JsonName("d")]
        public string ActivationCode;
    }
    public class CreatePlayerRes : GameServerRes
    {
        /// <summary>
        /// Both response members start as new objects, so a newly built response never holds null
        /// here.
        /// </summary>
        [JsonName("a")]
        public PlayerInfo Info = new PlayerInfo();
        [JsonName("b")]
        public PlayerPVPInfo mPVPInfo = new PlayerPVPInfo();
    }
}
