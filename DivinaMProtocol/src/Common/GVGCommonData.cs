/*
 * Holds shared guild-versus-guild settings as static readonly fields, so callers read the values
 * at run time rather than compiling them in.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    public static class GVGCommonData
    {
        public static readonly int GVGRequestTimeInterval = 1800;
        public static readonly int GVGRankingAmount = 30;
        public static readonly int GVGMatchRequestTimeInterval = 300;
        public static readonly int MAX_GVG_PARTY_MEMBER = 6;
        public static readonly int GVG_PARTY_INDEX = 7;
    }
}
