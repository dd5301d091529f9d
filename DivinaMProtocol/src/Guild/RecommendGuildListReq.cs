/*
 * Guild list request combining name and type filters, a search flag defaulting to false and a
 * 16-bit SearchTime under "d", which the reply returns under "b".
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class RecommendGuildListReq : GameServerReq
    {
        [DefaultValue(""), JsonName("a")]
        // 公会名称
        public String Name;

        [JsonName("b"), DefaultValue(0)]
        public Int16 Type; // 公会类型

        [JsonName("c"), DefaultValue(false)]
        // 是不是搜索功能
        public Boolean Search;

        [DefaultValue(0), JsonName("d")]
        // 如果是换一组
        // 带上之前的数，让服务器返回对应的下一组
        public Int16 SearchTime;
    }
}
