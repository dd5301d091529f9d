using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Mail;
using DivinaMProtocol.Player;

/// <summary>
/// The mailbox, from the society series and mail list replies; its notify count is the number of
/// mails held.
/// </summary>
public class MailModule : ModuleBase<MailModule>, INotifyCounter
{
    public event Action NotifyCountChangedEvent;

    private List<MailInfo> mailList = new List<MailInfo>();

    public int NotifyCount { get { return mailList.Count; } }

    public override void Initialize()
    {
        RegisterCommandHandler<SocietySeriesReq>(data => UpdateMailList(((SocietySeriesRes)data).m_MailList));
        RegisterCommandHandler<MailListReq>(data => UpdateMailList(((MailListRes)data).mListMail));
    }

    private void UpdateMailList(List<MailInfo> list)
    {
        if (list == null)
            return;
        mailList = list;
        if (NotifyCountChangedEvent != null)
            NotifyCountChangedEvent();
    }

    public void RequireMailList()
    {
        SendCommand(new MailListReq());
    }
}
