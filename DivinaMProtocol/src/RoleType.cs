/*
 * Byte role flags with one bit each; ALL and ANY equal 1+2+4+8 = 15. MAX_ROLE_TYPE shares the
 * value 4 with MAGIC.
 */
namespace DivinaMProtocol {
  public enum RoleType : byte {
    TANK = 1,
    MELEE = 2,
    MAGIC = 4,
    HEAL = 8,
    ALL = (TANK+ MELEE+ MAGIC + HEAL),
    ANY = ALL,
    MAX_ROLE_TYPE = 4
  }
}
