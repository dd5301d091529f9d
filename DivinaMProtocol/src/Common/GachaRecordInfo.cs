/*
 * Gacha record keyed by its own field names: player name, card ID, record time, invite code, exp
 * and gacha group.
 */
using System;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// use Json.deserialize<GachaRecordInfo[]>(string)
    /// </summary>
    public class GachaRecordInfo
    {
        public String playerName;
        public Int32 cardID;
        public Int32 recordTime;
        public Int32 inviteCode;
        public Int32 exp;
        public Int32 gachaGroup;     
    }
}
