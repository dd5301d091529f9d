using System.Collections.Generic;

/// <summary>
/// Shows rewards just received in the reward popup (UIName.GetItemTip, data = the list).
/// </summary>
public class GetItemModule : ModuleBase<GetItemModule>
{
    public void AddData(List<GetItemTipData> list)
    {
        if (list != null && list.Count > 0)
            Singleton<UIManager>.Instance.Popup(UIName.GetItemTip, list);
    }
}
