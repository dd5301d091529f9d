/*
 * Holds one shared mail setting, a static read-only interval of 60.
 */
namespace DivinaMProtocol.Common
{
    public static class MailCommonData
    {
        public static readonly int MailListRequestTimeInterval = 60;
    }
}
