/*
 * Serializes access to one shared System.Random by taking a lock on every call, since
 * System.Random is not safe for concurrent use.
 */
using System;

namespace Galnevia.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// 亂數產生工具
        /// </summary>
        public static class Random
        {
            #region 執行緒安全版本類別 Random

            /// <summary>
            /// One instance seeded once and shared by every caller; it is also the lock object.
            /// </summary>
            private static readonly System.Random random = new System.Random();

            public static int Next()
            {
                lock (random)
                {
                    return random.Next();
                }
            }

            public static int Next(int iMaxValue)
            {
                lock (random)
                {
                    return random.Next(iMaxValue);
                }
            }

            /// <summary>
            /// As in System.Random, iMaxValue is exclusive, and it must not be less than iMinValue.
            /// </summary>
            public static int Next(int iMinValue, int iMaxValue)
            {
                lock (random)
                {
                    return random.Next(iMinValue, iMaxValue);
                }
            }

            public static double NextDouble()
            {
                lock (random)
                {
                    return random.NextDouble();
                }
            }

            public static void NextBytes(byte[] buffer)
            {
                lock (random)
                {
                    random.NextBytes(buffer);
                }
            }

            #endregion
        }
    }
}
