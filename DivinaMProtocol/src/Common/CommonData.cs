using System;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// Constants shared by the client and the server. Both sides must carry identical values.
    /// </summary>
    public static class CommonData
    {
        // 保证identify的低位字段(上限10亿)全零
        // 并且，保证两个identify相加时，低位字段绝不越界
        public static readonly Int64 identifyShifter = 10000000000L; // 100亿
        /// <summary>
        /// Identify values are spaced by 10^10, while the low field stays below 10^9. The sum of
        /// two low fields is at most 2×10^9, which never reaches 10^10. For example, 3×10^10 + 123
        /// has a low field of 123.
        /// </summary>
        public static readonly Int32 identifyShifter2 = 10;

        // 邀请码范围
        public static readonly Int32 minInviteCodeHead = 1;
        /// <summary>
        /// Invite-code heads run from 1 to 20. Note that 20 × 10^8 = 2,000,000,000, which still
        /// fits in Int32 (max 2,147,483,647), but 22 × 10^8 would not.
        /// </summary>
        public static readonly Int32 maxInviteCodeHead = 20;
        public static readonly Int32 minInviteCodeShifter = 100000000; // 10^8

        /// <summary>
        /// This value is in seconds, as the comment says.
        /// </summary>
        public static readonly Int32 tokenExpireTime = 60; //一分钟
        public static readonly Int32 requestIntervalTime = 250;
        /// <summary>
        /// The server interval is lower than the client interval of 250. Keep the two values
        /// related when either one is changed.
        /// </summary>
        public static readonly Int32 requestIntervalTimeServer = 200;
        /// <summary>
        /// 30 days × 86,400 seconds = 2,592,000.
        /// </summary>
        public static readonly Int32 inheritExpireTime = 2592000; //30天

        public static readonly string GalneviaAgent = "Galnevia.Co.Agent"; 
        public static readonly string Region_Name = "JP";

        /// <summary>
        /// The version strings below are compared as opaque values. Change them only together with
        /// the builds they identify.
        /// </summary>
        public static readonly string AppVersion = "2.5";
        public static readonly string AppVersion_Android = "513D86AE3DCAC3E871CCCB583235F992";
        public static readonly string AppVersion_IOS = "4CB506F76E464F01C149FD9E5CE3241C";
        public static readonly string AppVersion_Galnevia = "GalneViaEditorAndStandAlone";

        // The protocolVersion_XXX shall cover the game aspects included in the data.commit directory  
        public static readonly UInt16 protocolVersion_Android = 313;
        /// <summary>
        /// Android and iOS share the same protocol version. Bump both when a protocol change
        /// affects both platforms.
        /// </summary>
        public static readonly UInt16 protocolVersion_IOS     = 313;
        /// <summary>
        /// This value sits far above the platform versions, so it can never collide with them.
        /// </summary>
        public static readonly UInt16 protocolVersion_Galnevia = 9999;

        // The ClientBuild is used to present the logical change of client code only
        public static readonly UInt16 ClientBuild = 31;
        // The ServerBuild is used to present the logical change of DivinaMServer only
        public static readonly UInt16 ServerBuild = 38;

        // the CardKind and the game is stored as a FIXED length list
        // 此限制应与同目录下的Card.cs保持一致
        public static readonly Int32 maxCardItemCapacity = 300;

        /// <summary>
        /// This is a switch read at startup. Set it to false to stop the schema from being adjusted
        /// automatically.
        /// </summary>
        public static readonly Boolean isAutoAdjustDBSchema = true;
    }
}
