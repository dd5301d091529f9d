/*
 * Plain player state that AchievementUtility reads. IsReached compares one of these fields with a
 * condition value chosen by achievement type.
 */
using System;
using System.Collections.Generic;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// The player's state an achievement is checked against.
    /// </summary>
    public class AchievementChecker
    {
        public PlayerInfo playerInfo;
        public PlayerPVPInfo playerPVPInfo;
        /// <summary>
        /// Keyed by achievement id as a decimal string, since Find looks up id.ToString(); null
        /// counts as nothing recorded.
        /// </summary>
        public Dictionary<string, AchievementInfo> dicAchievedAchievement;
        public int stageType;
        public int playerLevel;
        public DateTime currentTime;
        public int vipLevel;
        /// <summary>
        /// Keyed by the achievement's m_CountID as a decimal string; a null map or a missing key
        /// never reaches its target.
        /// </summary>
        public Dictionary<string, int> dicAchievementCounter;
        public int activityPoint;
        public int assistConstDataID;
        public int gvgDailyFight;
        public int gvgDailyWin;
    }
}
