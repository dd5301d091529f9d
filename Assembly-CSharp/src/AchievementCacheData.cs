using System;
using System.Collections.Generic;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// An ACHIEVEMENT row as the rules read it, with the reward the server may override.
    /// </summary>
    public class AchievementCacheData
    {
        public int ID;
        public Int16 m_AchievementType;
        public Int16 m_Reset;
        public Int16 m_RewardType;
        public int m_RewardParam1;
        public Int16 m_RewardParam2;
        public int m_Preposition;
        public int m_Count;
        public int m_CountID;
        public Int16 m_Display;
        public List<AchievementCondition> listCondition = new List<AchievementCondition>();
    }
}
