using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	/// <summary>
	/// Change notices of one object, keyed by the notice type's ToString() (an enum member name or
	/// a number); a later Add of the same type overwrites the value.
	/// </summary>
	[Serializable]
	public class NotifyInfo<T>
	{
		[DefaultValue(null), JsonName("_a")]
		public Dictionary<string, T> dicNotifyInfo;

		public void Add(object type, T value)
		{
			if (null == dicNotifyInfo)
				dicNotifyInfo = new Dictionary<string, T>();

			dicNotifyInfo[type.ToString()] = value;
		}
	}

	/// <summary>
	/// Base of the scheduled activities; m_iStartType holds an ActivityStartType value.
	/// </summary>
	[Serializable]
	public class ActivityBase
	{
		public ActivityBase()
		{
		}

		/// <summary>
		/// Copies the base fields; the subclasses' copy constructors call it.
		/// </summary>
		public ActivityBase(ActivityBase data)
		{
			m_iStartType = data.m_iStartType;
		}

		[DefaultValue((byte)0), JsonName("_a")]
		public byte m_iStartType;
	}

	/// <summary>
	/// One achievement of the player and its status.
	/// </summary>
	[Serializable]
	public class AchievementInfo
	{
		[DefaultValue(0), JsonName("a")]
		public int m_iAchievementID;

		[DefaultValue((short)0), JsonName("b")]
		public Int16 m_iStatus;
	}
}
