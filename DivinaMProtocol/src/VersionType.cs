/*
 * Short-backed values from 1 to 16, with 3 unused by any member. Each member names a separate
 * entry. DateTime here is a member of this enum, so VersionType.DateTime is not the
 * System.DateTime type.
 */
namespace DivinaMProtocol {
  public enum VersionType : short {
    Version_Maintain = 1,
    Version_Gacha = 2,
    Version_ResourceIOS = 4,
    Version_ResourceAndroid = 5,
    Version_ResourceDevelop = 6,
    Version_Exchange_Serial = 7,
    Version_Invite_Code = 8,
    Version_CN_Guest_Trans = 9,
    Version_CN_BugReport = 10,
    Version_LOBI_LINK = 11,                  //官方LOBI連結
    Version_Web_Bulletin = 12,               //官網最新動態
    Version_GVG_Sign_Succ = 13,
    DateTime = 14,
    DivinaMobileCS_DevelopConfig_appUrl = 15,
    DivinaMobileCS_DevelopConfig_contractUs = 16,
  }
}
