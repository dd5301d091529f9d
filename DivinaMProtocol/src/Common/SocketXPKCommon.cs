/*
 * Declares shared protocol enums for device platform, guild category, guild member status and
 * rank, guild-war time slot and guild-war opponent state. DevicePlatform is byte-backed and
 * GuildType short-backed. GuildType's second set of names aliases the values 1 to 5, so converting
 * one of those values to text may give either of its two names.
 */
using System;

namespace DivinaMProtocol.Common {
  public enum DevicePlatform : byte {
    IOS = 0,
    ANDROID = 1,
  }

  [Serializable]
  public enum GuildType : short {
    ALL = 0,
    NOVICE = 1,//萌新團
    CREAM = 2,//精英團
    TEAMWORK = 3,//團隊合作
    RELAX = 4,//艱困娛樂
    CHAT = 5,//聊天交友
    // The client's names, by the values its policy texts use (1045 to 1049 for 1 to 5).
    Peace = NOVICE, Novice = CREAM, Intimacy = TEAMWORK, Fish = RELAX, PersonalJob = CHAT,
  }

  [Serializable]
  public enum enumGuildMemberStatus {
    ENUM_NULL,
    ENUM_APPLY,
    ENUM_MAX
  }

  [Serializable]
  public enum enumGuildMemberClass {
    ENUM_NULL,
    ENUM_COMMON,
    ENUM_CADRE,
    ENUM_LEADER,
    ENUM_MAX,
  }

  [Serializable]
  public enum enumGuildFightTime {
    ENUM_NULL,
    ENUM_GVG_TIME_01,
    ENUM_GVG_TIME_02,
    ENUM_GVG_TIME_03,
    ENUM_GVG_TIME_04,
    ENUM_GVG_TIME_05,
    ENUM_GVG_TIME_06,
    ENUM_GVG_TIME_07,
    ENUM_GVG_TIME_08,
    ENUM_GVG_TIME_09,
    ENUM_GVG_TIME_10,
    ENUM_GVG_TIME_11,
    ENUM_GVG_TIME_12,
    ENUM_GVG_TIME_13,
    /// <summary>
    /// ENUM_MAX is 14, one past the thirteen slot members, so real slots are the values 1 to 13.
    /// </summary>
    ENUM_MAX
  }

  [Serializable]
  public enum enumGVGOpponentSatae {
    ENUM_NULL,
    FIGHT_READY,
    FIGHTING,
    FIGHT_LOSE,
    FIGHT_WIN
  }
}
