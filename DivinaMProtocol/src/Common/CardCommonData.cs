namespace DivinaMProtocol.Common
{
	/// <summary>
	/// Both values are readonly statics, read at run time rather than inlined as constants.
	/// </summary>
	public static class CardCommonData
	{
		/// <summary> 卡片 最大强化次数 </summary>
		public static readonly int UpgradeLimit = 8;
		
		/// <summary> 卡片 最大出售数量 </summary>
		public static readonly int SellLimit = 10;		
	}
}
