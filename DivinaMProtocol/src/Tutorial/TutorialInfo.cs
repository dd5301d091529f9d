/*
 * Tutorial state: a flags int array under key a, which FlagArray(int[]) can wrap, and executingID
 * under key b.
 */
using JsonFx.Json;
using System;
using System.ComponentModel;

namespace DivinaMProtocol.Tutorial
{
    [Serializable]
    public class TutorialInfo
    {
        [JsonName("a")]
        public int[] flags;

        [JsonName("b")]
        [DefaultValue(0)]
        public int executingID;
    }
}
