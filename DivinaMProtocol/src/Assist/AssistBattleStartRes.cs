/*
 * Returns an owner id, a comrade identify value and a spirit amount held as a byte, so 0 to 255.
 */
using System.ComponentModel;
using JsonFx.Json;
namespace DivinaMProtocol.Assist
{
	public class AssistBattleStartRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_AssistOwner;

		[JsonName("b")]
		[DefaultValue(0L)]
		public long m_iComradeIdentify;
		
		[DefaultValue(0)]
		[JsonName("c")]
        public byte    m_iSpiritAmount;
    }
}
