/*
 * Request and response messages for listing achievements, reading their counters, claiming them
 * and fetching the server's reward data, plus the notify kinds for changes. Each field is
 * serialized under a one-letter JsonName, so the wire key, not the C# name, must match the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Achievement
{
	public class AchievementListReq : GameServerReq
	{
	}

	public class AchievementListRes : GameServerRes
	{
		/// <summary>
		/// Keyed by string, and it has no initializer, so a response without "a" leaves it null.
		/// </summary>
		[DefaultValue(null), JsonName("a")]
		public Dictionary<string, AchievementInfo> dicAchievement;
	}

	public class AchievementCounterReq : GameServerReq
	{
	}

	public class AchievementCounterRes : GameServerRes
	{
		[DefaultValue(null), JsonName("a")]
		public Dictionary<string, int> m_dicAchievementCounter;
	}

	public class AchievementClaimReq : GameServerReq
	{
		[DefaultValue(0), JsonName("a")]
		public int m_iAchievementID;
	}

	public class AchievementClaimRes : GameServerRes
	{
	}

	/// <summary>
	/// Claims an achievement of the assist activities.
	/// </summary>
	public class AchievementClaimActivityReq : GameServerReq
	{
		[DefaultValue(0), JsonName("a")]
		public int m_iAchievementID;
	}

	public class AchievementClaimActivityRes : GameServerRes
	{
	}

	public class AchievementTotalClaimReq : GameServerReq
	{
	}

	public class AchievementTotalClaimRes : GameServerRes
	{
		/// <summary>
		/// A new instance starts with an empty list rather than null, unlike the dictionaries
		/// above.
		/// </summary>
		[JsonName("a")]
		public List<int> listAchievementID = new List<int>();
	}

	public class AchievementDataDBReq : GameServerReq
	{
	}

	public class AchievementDataDBRes : GameServerRes
	{
		[JsonName("a")]
		public List<AchievementDataDBCache> listAchievementDataCache = new List<AchievementDataDBCache>();
	}

	/// <summary>
	/// The server's rewards for one achievement row, replacing the table's.
	/// </summary>
	[Serializable]
	public class AchievementDataDBCache
	{
		[DefaultValue(0), JsonName("a")]
		public int ConstDataID;

		/// <summary>
		/// The (short) cast makes the default an Int16 like the field, because a plain 0 is an int
		/// and a boxed int 0 does not Equal a boxed short 0.
		/// </summary>
		[DefaultValue((short)0), JsonName("b")]
		public Int16 m_RewardType;

		[DefaultValue(0), JsonName("c")]
		public int m_RewardParam1;

		[DefaultValue((short)0), JsonName("d")]
		public Int16 m_RewardParam2;
	}

	[Serializable]
	public class NotifyAchievementInfo : NotifyInfo<int>
	{
		/// <summary>
		/// ADD is 1, DELETE is 2 and MODIFY is 3 here, but in NotifyAchievementCounter MODIFY is 2,
		/// so values of the two enums must not be mixed.
		/// </summary>
		public enum NotifyType : Int16
		{
			ADD = 1,
			DELETE,
			MODIFY,
		}
	}

	[Serializable]
	public class NotifyAchievementCounter : NotifyInfo<int>
	{
		public enum NotifyType : Int16
		{
			ADD = 1,
			MODIFY,
		}
	}
}
