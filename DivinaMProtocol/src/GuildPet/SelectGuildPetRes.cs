/*
 * Returns the selected pet as a GuildPetData under key a.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    public class SelectGuildPetRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public GuildPetData PetData;
    }
}
