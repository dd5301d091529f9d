/*
 * Rewards menu with three buttons, for achievements, attendance and mail, built from the
 * AwardFuncID enum; clicking one opens the matching screen.
 */
using System;
using System.Collections.Generic;

public class AwardFuncListPanel : FuncListPanel<AwardFuncListPanel.AwardFuncID>
{
    public enum AwardFuncID
    {
        ACHIEVEMENT,
        ATTENDANCE,
        MAIL
    }

    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(764);
        }
    }

    public override List<ButtonListParam> CreateList()
    {
        List<ButtonListParam> list = new List<ButtonListParam>();
        // Labels are indexed by enum value, so this array must list texts in the same order as
        // AwardFuncID and hold one for each member. A member without a text makes array[(int)item]
        // throw IndexOutOfRangeException.
        string[] array = new string[3]
        {
            ConstDataUtil.GetUIText(275),
            ConstDataUtil.GetUIText(715),
            ConstDataUtil.GetUIText(416)
        };
        Array values = Enum.GetValues(typeof(AwardFuncID));
        foreach (AwardFuncID item in values)
        {
            list.Add(new ButtonListParam
            {
                iCommandID = (int)item,
                buttonText = array[(int)item]
            });
        }
        return list;
    }

    public override void OnButtonClick(AwardFuncID type)
    {
        // Achievements and mail open as the next page, and attendance opens as a popup.
        switch (type)
        {
            case AwardFuncID.ACHIEVEMENT:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.Achievement);
                break;
            case AwardFuncID.ATTENDANCE:
                Singleton<UIManager>.Instance.Popup(UIName.AttendanceBook, true);
                break;
            case AwardFuncID.MAIL:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.Mail);
                break;
        }
    }

    protected override void OnShow(object info)
    {
        UnityEngine.Debug.LogWarning("AwardFuncListPanel OnShow Start");
        base.OnShow(info);
        UnityEngine.Debug.LogWarning("AwardFuncListPanel listView.Refresh");
        listView.Refresh(false);
        UnityEngine.Debug.LogWarning("AwardFuncListPanel RequireMailList");
        // The mail list is requested on every show, after the button list has been refreshed.
        ModuleBase<MailModule>.Instance.RequireMailList();
        UnityEngine.Debug.LogWarning("AwardFuncListPanel OnShow End");
    }

    protected override void OnReset()
    {
    }
}
