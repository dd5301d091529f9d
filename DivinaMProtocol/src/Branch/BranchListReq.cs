/*
 * Asks for branch data, sending an int update time under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Branch
{
	public class BranchListReq : GameServerReq
	{
   		/// <summary>
		/// 最後主題開啟的UpdateTime
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_nUpdateTime;
	}
}
