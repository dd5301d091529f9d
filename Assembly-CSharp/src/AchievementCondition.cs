using System;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// One condition of an achievement: its column index (1-based), the MUSTBE code and the value.
    /// </summary>
    public class AchievementCondition
    {
        public Int16 m_Index;
        public Int16 m_Condition;
        public int m_Value;
    }
}
