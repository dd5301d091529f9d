/*
 * Works out an achievement's status in a fixed order. First comes the server's record in the
 * checker, then a lock when the prerequisite is known but not yet exchanged, then the
 * achievement's own check. That check compares a counter with its target, or else compares one
 * value with the player state selected by the achievement type. The static cacheData must be set
 * through SetCacheData before any locks can apply.
 */
using System.Collections.Generic;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// The achievement rules: an achievement the server lists is reached (claimed when its status
    /// is Exchanged); otherwise it is locked behind an unclaimed prerequisite, or checked against
    /// the player's state: its counter (m_CountID) against m_Count, else the value of its first
    /// condition against the state its type names.
    /// </summary>
    public static class AchievementUtility
    {
        public const int MAX_CONDITION = 6;

        /// <summary>The client's several names for each state.</summary>
        public enum AchievementStatus
        {
            NOT_DONE,
            ALREADY_DONE,
            Retrieved,
            Locked,
            /// <summary>
            /// Aliases take the value of the name they point to, so Unfinished and IN_PROGRESS are
            /// 0 like NOT_DONE. Comparing by any alias gives the same result, but a switch cannot
            /// list two names of one value.
            /// </summary>
            Unfinished = NOT_DONE, IN_PROGRESS = NOT_DONE,
            CanGetReward = ALREADY_DONE, CanGet = ALREADY_DONE, Available = ALREADY_DONE, COMPLETE = ALREADY_DONE,
            ACHIEVEMENT_STATUS_FINISHED = ALREADY_DONE,
            PROGRESSING = Retrieved, ACHIEVEMENT_STATUS_RECEIVED = Retrieved,
        }

        /// <summary>
        /// Only used to tell whether a prerequisite id names a known achievement; it starts empty,
        /// so until it is set nothing is ever Locked.
        /// </summary>
        private static Dictionary<int, AchievementCacheData> cacheData = new Dictionary<int, AchievementCacheData>();

        public static void SetCacheData(Dictionary<int, AchievementCacheData> data)
        {
            // Keeps the caller's dictionary itself rather than a copy, so later changes to it
            // affect the lock check.
            cacheData = data;
        }

        public static AchievementStatus IsAchieved(AchievementCacheData achievement, AchievementChecker checker)
        {
            // A record from the server wins over everything else: an Exchanged status gives
            // Retrieved, and any other status gives ALREADY_DONE, without checking state or locks.
            AchievementInfo info = Find(achievement.ID, checker);
            if (info != null)
                return info.m_iStatus == (short)AchievementExchangeStatus.Exchanged ? AchievementStatus.Retrieved : AchievementStatus.ALREADY_DONE;
            // A prerequisite id missing from cacheData, such as 0, never locks. For example, with
            // m_Preposition 3, a known achievement 3 and no Exchanged record under "3", the result
            // is Locked even if the state already qualifies.
            if (cacheData.ContainsKey(achievement.m_Preposition) && !IsRetrieved(achievement.m_Preposition, checker))
                return AchievementStatus.Locked;
            return IsReached(achievement, checker) ? AchievementStatus.ALREADY_DONE : AchievementStatus.NOT_DONE;
        }

        private static AchievementInfo Find(int id, AchievementChecker checker)
        {
            AchievementInfo info = null;
            if (checker.dicAchievedAchievement != null)
                checker.dicAchievedAchievement.TryGetValue(id.ToString(), out info);
            return info;
        }

        private static bool IsRetrieved(int id, AchievementChecker checker)
        {
            AchievementInfo info = Find(id, checker);
            return info != null && info.m_iStatus == (short)AchievementExchangeStatus.Exchanged;
        }

        private static bool IsReached(AchievementCacheData achievement, AchievementChecker c)
        {
            int counter;
            // When m_CountID is set, only the counter decides and the type switch is skipped. For
            // example, with m_CountID 12 and m_Count 5, a counter "12" of 4 gives false, 5 gives
            // true, and a missing key gives false.
            if (achievement.m_CountID > 0)
                return c.dicAchievementCounter != null && c.dicAchievementCounter.TryGetValue(achievement.m_CountID.ToString(), out counter) && counter >= achievement.m_Count;
            // The first condition's value is the threshold when any conditions exist, otherwise
            // m_Count; for example, conditions [{m_Value 30}] with m_Count 1 compare against 30.
            int value = achievement.listCondition.Count > 0 ? achievement.listCondition[0].m_Value : achievement.m_Count;
            switch ((AchievementType)achievement.m_AchievementType)
            {
                case AchievementType.Level: return c.playerLevel >= value;
                // The stage value goes through ConstDataUtil.FullToHalf before it is compared with
                // Progress, so the two are not compared as raw numbers.
                case AchievementType.Stage: return c.playerInfo.Progress >= ConstDataUtil.FullToHalf(value);
                case AchievementType.Login_Accumulation: return c.playerInfo.AccumulateLogin >= value;
                case AchievementType.Invite_Number: return c.playerInfo.InvitedNumber >= value;
                case AchievementType.Invite_Highest: return c.playerInfo.HighestInviter >= value;
                case AchievementType.PVP_DailyWins: return c.playerPVPInfo.DailyWin >= value;
                case AchievementType.Survival_TotalWins: return c.playerInfo.SurvivalWins >= value;
                case AchievementType.CoordinationLevel: return c.playerInfo.CoordinationLevel >= value;
                case AchievementType.CoordinationKilled: return c.playerInfo.CoordinationKilled >= value;
                case AchievementType.GVG_DailyFights: return c.gvgDailyFight >= value;
                case AchievementType.GVG_DailyWins: return c.gvgDailyWin >= value;
                case AchievementType.VIP: return c.vipLevel >= value;
                case AchievementType.Total_ActivityPoint: return c.activityPoint >= value;
            }
            // Any type not listed can never be reached through state, so it stays NOT_DONE unless
            // the server records it.
            return false;
        }
    }
}
