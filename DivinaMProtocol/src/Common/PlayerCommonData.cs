/*
 * Holds the server's per-player state and the shapes of player data sent in messages. ServerPlayer
 * controls changes: a property name must first be registered with AddModifiableColumn. SetValue
 * then writes it by reflection and records the new value in a dirty map that SaveData exposes.
 * AddPlayerNotify collects change notices as text in a NotifyPlayInfo, which supplies the
 * NotifyType numbering. AdventurerInfo is a serializable summary of another player under
 * single-letter JSON keys.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Reflection;
using JsonFx.Json;
using System.Linq;



namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 玩家全部資訊(伺服器用)
	/// </summary>
	public class ServerPlayer : PlayerInfo
	{
		/// <summary>
		/// The DefaultValue attributes here only annotate members. The actual starting values come
		/// from the initializers and the constructor.
		/// </summary>
		[DefaultValue(0L)]
		long playerUniqueIdentify = 0;

		[DefaultValue(null)]
		List<string> listModifiableColumn;//存放可以修改的變數名稱

		[DefaultValue(null)]
		Dictionary<string, object> dicDirtyProperty;//可修改欄位

		#region		內部使用資料物件的宣告
		[DefaultValue(null)]
		public NotifyPlayInfo PlayerNotifyInfo;
		#endregion

		/// <summary>
		/// The identity is set only here, and PUID exposes it without a setter, so no code in this
		/// class changes it later.
		/// </summary>
		public ServerPlayer(long identify)
		{
			playerUniqueIdentify = identify;
		}

		/// <summary>
		/// 此服務於過程中，是否為同一個人，對應使用相同的玩家索引KEY。
		/// </summary>
		public long PUID
		{
			get
			{
				return playerUniqueIdentify;
			}
		}

		/// <summary>
		/// 允許修改的欄位，必須要先用此方法註冊
		/// </summary>
		public void AddModifiableColumn(string propertyName)
		{
			if (listModifiableColumn == null) listModifiableColumn = new List<string>();
			// Duplicate names are ignored, so registering the same name twice leaves one entry.
			if (!listModifiableColumn.Contains(propertyName)) listModifiableColumn.Add(propertyName);
		}

		/// <summary>
		/// 玩家資料量是否需要儲存
		/// </summary>
		public Dictionary<string, object> SaveData
		{
			get
			{
				// Stays null until the first SetValue reaches its recording step.
				return dicDirtyProperty;
			}
		}

		/// <summary>
		/// 均須完成修改動作
		/// </summary>
		public void SetValue(string propertyName, object value)
		{
			// A name that was never registered throws before anything is written. So does any call
			// made before the first AddModifiableColumn.
			if (listModifiableColumn == null || !listModifiableColumn.Contains(propertyName))
				throw new InvalidOperationException("嘗試修改未定義的欄位");

			// GetProperty searches the runtime type's public properties only. A subclass property
			// is found, but a field such as PlayerNotifyInfo is not, and would throw here.
			PropertyInfo pf = GetType().GetProperty(propertyName);
			if (pf == null)
				throw new InvalidOperationException("該屬性的Property不存在");
			pf.SetValue(this, value, null);

			// Recording comes after the write, so a value the property setter rejects never
			// reaches the dirty map. A second write to the same name overwrites the stored value:
			// setting Gold to 10 and then 25 leaves one entry of 25.
			if (dicDirtyProperty == null) dicDirtyProperty = new Dictionary<string, object>();

			if (dicDirtyProperty.ContainsKey(propertyName))
				dicDirtyProperty[propertyName] = value;
			else
				dicDirtyProperty.Add(propertyName, value);
		}

		public void AddPlayerNotify(object type, object value)
		{
			if (PlayerNotifyInfo == null) PlayerNotifyInfo = new NotifyPlayInfo();
			// The value is stored as its ToString text, so it must not be null.
			PlayerNotifyInfo.Add(type, value.ToString());
		}
	}

	[Serializable]
	public class NotifyPlayInfo : NotifyInfo<string>
	{
		public enum NotifyType : short
		{
			Name = 0,
			ActionPoint = 1,
			ActionUpdateTime = 2,
			EXP = 3,
			FriendPoint = 4,
			DiamondIOS = 5,
			DiamondAndroid = 6,
			Gold = 7,
			Progress = 8,
			ProgressElite = 9,
			ContinuousLogin = 10,
			ExtraFriendSpace = 11,
			ExtraItemSpace = 12,
			ExtraCardSpace = 13,
			AccumulateLogin = 14,

			InviterID = 15,
			InvitedNumber = 16,
			HighestInviter = 17,
			SurvivalPoint = 18,
			SurvivalWins = 19,
			AgentIdentify = 20,

			CoordinationPoint = 21,
			CoordinationLevel = 22,
			CoordinationSpirit = 23,
			CoordinationUpdateTime = 24,
			CoordinationKilled = 25,
			FeverPoint = 26,

			AttendanceCount = 27,
			Consumption = 28,
			DeadCount = 29,
			TreasurePoint = 30,
			TreasurePointUpdateTime = 31,
			VIPAttendanceCount = 32,

			FreeDiamond = 33,
			MonthConsumption = 34,
			DailyGiveAP = 35,
			DailyReceiveAP = 36,
			OmniChip = 37,
		}
	}

	/// <summary>
	/// 冒險對象
	/// </summary>
	[Serializable]
	public class AdventurerInfo
	{
		//玩家ID
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_nPlayerID
		{
			get;
			set;
		}

		//玩家識別名
		[JsonName("b")]
		[DefaultValue(null)]
		public string m_sPlayerName
		{
			get;
			set;
		}
		//玩家等級
		[JsonName("c")]
		[DefaultValue(0)]
		public int m_nPlayerLevel
		{
			get;
			set;
		}
		//上一次上線時間
		[JsonName("d")]
		[DefaultValue(0)]
		public int m_nLastLoginTime
		{
			get;
			set;
		}
		[JsonName("e")]
		[DefaultValue(false)]
		public bool m_bFriendListFull
		{
			get;
			set;
		}

		//是否為好友
		[JsonName("f")]
		[DefaultValue(false)]
		public bool m_bIsFriend
		{
			get;
			set;
		}

		//是否已被使用
		[JsonName("g")]
		[DefaultValue(false)]
		public bool m_bIsUsed
		{
			get;
			set;
		}

		//邀請碼
		[JsonName("h")]
		[DefaultValue(0)]
		public int m_nInviteCode
		{
			get;
			set;
		}

		//玩家目前世界
		[JsonName("i")]
		[DefaultValue(0)]
		public short m_World
		{
			get;
			set;
		}

		//留言
		[JsonName("l")]
		[DefaultValue("")]
		public string m_sNote
		{
			get;
			set;
		}

		//領導卡片
		[JsonName("j")]
		public CardInfo m_leaderCardInfo = new CardInfo();

	}
}
