/*
 * Keeps the list of running activities, replaced whole by either of two server replies, and raises
 * OnActivityQuestListChange after each replacement. UpdateActivityQuestList only sends the
 * request; the registered handler updates the list.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol.Battle;
using DivinaMProtocol.Common;
using DivinaMProtocol.Player;

/// <summary>
/// The running activities, from the activity series and activity list replies.
/// </summary>
public class ActivityQuestModule : ModuleBase<ActivityQuestModule>
{
    public event Action OnActivityQuestListChange;

    private List<ActivityData> activeList = new List<ActivityData>();

    public override void Initialize()
    {
        RegisterCommandHandler<ActivitySeriesReq>(data => UpdateList(((ActivitySeriesRes)data).m_listActiveActivity));
        RegisterCommandHandler<ActivityListReq>(data => UpdateList(((ActivityListRes)data).listActiveActivity));
    }

    private void UpdateList(List<ActivityData> list)
    {
        // A null list becomes empty, so IsAnyActiveActivity and the listeners never see null.
        activeList = list ?? new List<ActivityData>();
        if (OnActivityQuestListChange != null)
            OnActivityQuestListChange();
    }

    public bool IsAnyActiveActivity()
    {
        return activeList.Count > 0;
    }

    public void UpdateActivityQuestList(Action onResult)
    {
        // The callback gets no data; callers read the list through this module.
        SendCommand(new ActivityListReq(), evt =>
        {
            if (onResult != null)
                onResult();
        });
    }
}
