/*
 * Returns a list of BranchUpdateData, null by default, and an int update time under key b.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Branch
{
	public class BranchListRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public List<BranchUpdateData> m_BranchList;
		
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_nUpdateTime;
	}
}
