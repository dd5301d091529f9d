/*
 * Hub screen for finding or founding a guild. Awake wires four buttons and a policy selector. Each
 * button either opens another page directly or asks GuildModule to search. After a search,
 * RefreshUI opens the SearchGuild page when the module calls back.
 */
using UnityEngine;
using DivinaMProtocol.Common;

public class AdventureHallController : UIViewContainer
{
    public UIButton createGuildCheckBtn;
    public UIButton searchGuildBtn;
    public UIButton recommendGuildBtn;
    public UIButton appliedGuildListBtn;
    public UIInput inputGuildName;

    public TypeSelector guildPolicySelector;
    /// <summary>
    /// Policy type sent with a name search, cast to short from the selected MenuData's Data. It
    /// stays 0 until the selector raises a change.
    /// </summary>
    private short SelectGuildType;

    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(1227);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(createGuildCheckBtn.gameObject).onClick += OnCreateGuildCheckClick;
        UIEventListener.Get(searchGuildBtn.gameObject).onClick += OnSearchGuildClick;
        UIEventListener.Get(recommendGuildBtn.gameObject).onClick += OnRecommendGuildListClick;
        UIEventListener.Get(appliedGuildListBtn.gameObject).onClick += OnAppliedGuildListClick;

        guildPolicySelector.OnSelectionChanged += SorterSelectionChangedHandler;
        guildPolicySelector.DataProvider = ModuleBase<GuildModule>.Instance.ListFilterGuildItem();
    }

    void OnCreateGuildCheckClick(GameObject go)
    {
        // A pending application blocks founding a guild, and a null list counts as empty.
        if (ModuleBase<GuildModule>.Instance.AppliedGuildList != null && ModuleBase<GuildModule>.Instance.AppliedGuildList.Count > 0)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1411));
            return;
        }

        Singleton<UIManager>.Instance.OpenNextPage(UIName.CreateGuild, null);
    }

    void OnSearchGuildClick(GameObject go)
    {
        string guildName = inputGuildName.value;
        // An empty name skips the word check and is still sent to SearchGuild with the current
        // policy type.
        if (guildName.Length > 0)
        {
            if (ConstDataUtil.CheckDirtyGuildName(guildName))
            {
                DNMTools.ShowMessage(ConstDataUtil.GetUIText(1246));
                return;
            }
        }

        ModuleBase<GuildModule>.Instance.SearchGuild(inputGuildName.value, SelectGuildType, false, RefreshUI);
    }

    void OnRecommendGuildListClick(GameObject go)
    {
        // Recommendation request: a fixed "0" name and type 0 with the third flag true, where the
        // name search passes false.
        ModuleBase<GuildModule>.Instance.SearchGuild("0", 0, true,RefreshUI);
    }

    void OnAppliedGuildListClick(GameObject go)
    {
        // The flag is set before opening SearchGuild, the same page RefreshUI opens with search
        // results. Apart from the list passed in, this flag is what marks this visit as the
        // applied-list view.
        ModuleBase<GuildModule>.Instance.isEnterAppliedGuildUI = true;
        Singleton<UIManager>.Instance.OpenNextPage(UIName.SearchGuild, ModuleBase<GuildModule>.Instance.AppliedGuildList);
    }

    void RefreshUI()
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.SearchGuild, ModuleBase<GuildModule>.Instance.SearchGuildlist);
    }
	
	private void SorterSelectionChangedHandler(MenuData obj)
	{
		SelectGuildType = (short)obj.Data;
	}
}
