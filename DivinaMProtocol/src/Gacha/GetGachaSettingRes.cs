/*
 * Reply with a single GachaSetting under "a", null when left unset.
 */
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaSettingRes : GameServerRes
    {
        [DefaultValue(null), JsonName("a")]
        public GachaSetting gachaSetting;
    }
}
