/*
 * Crafting and facility upgrade messages, plus NotifyFacilityInfo, which keeps facility levels in
 * the string-keyed dictionary it inherits from NotifyInfo<short>. FacilityUpgradeRes builds that
 * object lazily through AddFacilityInfo, and GetFacilityLevel reads levels back with a fallback.
 */
using System;

using System.ComponentModel;
using JsonFx.Json;

using DivinaMProtocol.Common;

namespace DivinaMProtocol.Territory
{
	/// <summary>
	/// 要求合成(GameServer)
	/// </summary>
	public class CraftReq : GameServerReq
	{
		/// <summary>
		/// 要求合成的ID
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iCraftID;

		public override long GetDBflag()
		{
			return 281474976710816;
		}
	}

	/// <summary>
	/// 要求合成回應(GameServer)
	/// </summary>
	public class CraftRes : GameServerRes
	{
		/// <summary>
		/// 合成出來的物品ID
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iProduceItemID;
	}

	/// <summary>
	/// 要求設施資訊(GameServer)
	/// </summary>
	public class FacilityInformationReq : GameServerReq
	{
	}

	/// <summary>
	/// 要求設施資訊回應(GameServer)
	/// </summary>
	public class FacilityInformationRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public NotifyFacilityInfo m_Facility;
	}

	/// <summary>
	/// 要求設施升級(GameServer)
	/// </summary>
	public class FacilityUpgradeReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public short m_iUpgradeFacilityType;

		public override long GetDBflag()
		{
			return 136;
		}
	}

	/// <summary>
	/// 要求設施升級回應(GameServer)
	/// </summary>
	public class FacilityUpgradeRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public NotifyFacilityInfo m_Facility;

		public void AddFacilityInfo(object type, short level)
		{
			// Created on first use, so a response with no upgrades keeps m_Facility null.
			if (m_Facility == null) m_Facility = new NotifyFacilityInfo();
			m_Facility.Add(type, level);
		}
	}

}//namespace DivinaMProtocol.Territory

namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 設施等級通知資料
	/// </summary>
	[Serializable]
	public class NotifyFacilityInfo : NotifyInfo<short>
	{
		/// <summary>
		/// 取得某個設施的等級，如果不存在，回傳預設值
		/// </summary>
		public short GetFacilityLevel(int type)
		{
			// Keys are the decimal text of the type, so type 3 looks up "3". A null dictionary or
			// a missing key gives level 1, so a facility never recorded reads as level 1.
			if (dicNotifyInfo != null && dicNotifyInfo.ContainsKey(type.ToString()))
				return dicNotifyInfo[type.ToString()];
			else
				return 1;
		}
	}
}//namespace DivinaMProtocol.Common
