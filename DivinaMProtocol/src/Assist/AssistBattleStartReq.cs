using System.ComponentModel;
using JsonFx.Json;
namespace DivinaMProtocol.Assist
{
	/// <summary>
	/// Starts an assist battle against an owner's boss with a helper.
	/// </summary>
	public class AssistBattleStartReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_AssistOwner;

		[JsonName("b")]
		[DefaultValue(0L)]
		public long m_iComradeIdentify;

		[JsonName("c")]
		[DefaultValue(false)]
		public bool m_bUseSpirit;

		[JsonName("d")]
		[DefaultValue(0)]
		public int m_ExpireTime;
	}
}
