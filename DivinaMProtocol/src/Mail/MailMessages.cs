/*
 * Defines the mail exchange with the game server as request and response pairs: list all mail,
 * retrieve one mail by ID, and delete one mail by ID.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System;
using System.ComponentModel;
using System.Collections.Generic;


namespace DivinaMProtocol.Mail
{
    public class MailListReq : GameServerReq
    {
       
    }
    public class MailListRes : GameServerRes
    {
        /// <summary>
        /// Null by default, so readers check it before use.
        /// </summary>
        [DefaultValue(null)]
        [JsonName("a")]
        public List<MailInfo> mListMail;
    }
    public class RetrieveMailReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public Int64 mailID;

        /// <summary>
        /// Returns one fixed flag for every retrieve request; MailListReq and DeleteMailReq keep
        /// the base GetDBflag.
        /// </summary>
        public override long GetDBflag()
        {
            return 0x10500002000DE;
        }
    }
    public class RetrieveMailRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public MailInfo mail;
    }
    public class DeleteMailReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public Int64 mailID;
    }
    public class DeleteMailRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public Int64 mailID;
    }
}
