/*
 * Names a source card and a target card by long id, a slot byte for each, and a UseDiamond flag,
 * under keys a to e. A byte slot accepts any value up to 255, so the type itself does not hold it
 * to 0 or 1.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class TransferLeaderSkillReq : GameServerReq
    {
        /// <summary>
        /// 來源卡片編號
        /// </summary>
        [JsonName("a")]
        public long SourceCard;

        /// <summary>
        /// 目標卡片編號
        /// </summary>
        [JsonName("b")]
        public long TargetCard;

        /// <summary>
        /// 來源卡片的技能欄 (0, 1)
        /// 對應真實技能欄為 (1, 2)
        /// </summary>
        [JsonName("c")]
        public byte SourceSkillIndex;

        /// <summary>
        /// 目標卡片的技能欄 (0, 1)
        /// 對應真實技能欄為 (1, 2)
        /// </summary>
        [JsonName("d")]
        public byte TargetSkillIndex;

        /// <summary>
        /// 本次移植是否要使用鑽石
        /// </summary>
        [JsonName("e")]
        public bool UseDiamond;

        public override long GetDBflag()
        {
            // Mask of EXP (8), DIAMOND_IOS (64) and AGENTIDENTIFY (1 << 25), giving 33554504.
            long col =
                (long)PLAYER_DB_COLUMN.EXP |
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS |
                (long)PLAYER_DB_COLUMN.AGENTIDENTIFY;

            return col;
        }
    }
}
