using System;

using System.ComponentModel;
using JsonFx.Json;


namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 玩家的領土資料
	/// </summary>
	[Serializable]
	public class TerritoryInfo
	{
		/// <summary>
		/// 金礦最後收集時間
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int GoldMineTime;

		/// <summary>
		///噴水池最後收集時間
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int FountainTime;
	}


	/// <summary>
	/// 噴水池裡的物品
	/// </summary>
	[Serializable]
	public class FountainItem
	{
		/// <summary>
		/// 物品的ID
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int ItemID;
		/// <summary>
		/// 物品的數量
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int Heap;
	}

}
