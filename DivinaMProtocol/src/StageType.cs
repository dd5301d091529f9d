/*
 * Byte-backed stage categories numbered from 1; 7 is unassigned, so BRANCH is 8.
 */
namespace DivinaMProtocol {
	public enum StageType : byte{
    NORMAL = 1,
    ELITE = 2,
    ACTIVITY = 3,
    SURVIVAL = 4,
    ASSISTBATTLE = 5,
    PVP = 6,
    BRANCH = 8,
  }
}
