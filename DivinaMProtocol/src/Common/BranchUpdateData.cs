using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class BranchUpdateData
	{
		/// <summary>
		/// A value above 0 has no named member here; only -1 and 0 are named.
		/// </summary>
		public enum BranchProgress
		{
			/// <summary> 卡牌圖鑑滿了，此分線不再進入更新時間檢查 </summary>
			CARD_UNCOLLECTED		= -1,			
			/// <summary> 此分線剛寫入資料庫在，玩家沒有實際開啟此分線 </summary>
			BRANCH_LOCKED = 0,
		}

		[JsonName("a")]
		[DefaultValue(0)]
		public int m_BranchID;
		
		/// <summary>
		/// Holds a BranchProgress value as a plain int.
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_Progress;
	}
	
	/// <summary>
	/// 更新新手分线通知信息纪录
	/// </summary>
	[System.Serializable]
	public class NotifyBranchInfo : NotifyInfo<int>
	{
		/// <summary>
		/// NewStageProgress takes the value 1 by implicit numbering.
		/// </summary>
		public enum NotifyType : short
		{
			/// <summary> 新的分線開啟 </summary>
			NewBranchOpened = 0,
			
			/// <summary> 新的關卡進度 </summary>
			NewStageProgress,

			eBranchOpen = NewBranchOpened,
			eStageClear = NewStageProgress,
		}
	}
}
