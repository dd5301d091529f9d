/*
 * A friendly-side fighter whose name comes from the card text table by half id, and whose move
 * effect comes from its card row rather than m_sMoveFx.
 */
namespace Creature
{
    /// <summary>A party member built from a server card.</summary>
    public class CActor : CCreature
    {
        public CardItem m_ServerData;
        public CARD_DATA m_ConstData;

        public CActor()
        {
            m_nFaction = (int)FACTION.eFriend;
        }

        public override string Name { get { return ConstDataUtil.GetCardName(ConstDataUtil.FullToHalf(FullID)); } }
        public override string MoveEffect { get { return m_ConstData == null ? null : m_ConstData.s_FX_MOVE; } }
    }
}
