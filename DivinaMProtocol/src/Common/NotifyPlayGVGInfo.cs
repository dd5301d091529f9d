/*
 * Specializes NotifyInfo<int> with two change kinds, DailyFight (0) and DailyWin (1).
 */
using System;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class NotifyPlayGVGInfo : NotifyInfo<int>
    {
        public enum NotifyType : short
        {
            DailyFight,
            DailyWin
        }
    }
}
