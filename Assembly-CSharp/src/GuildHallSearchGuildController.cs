/*
 * Guild search form opened from the guild page. The player types a name and picks a policy type,
 * and SearchGuild is sent with the third flag false. RefreshUI then opens the SearchGuild page
 * with the module's result list when the search calls back.
 */
using UnityEngine;
using DivinaMProtocol.Common;

public class GuildHallSearchGuildController : UIViewContainer
{
	
	public UIButton searchGuildBtn;
	public UIInput inputGuildName;

    public TypeSelector guildPolicySelector;
    /// <summary>
    /// Stays 0 until the selector raises a change.
    /// </summary>
    private short SelectGuildType;
	
	public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(1137);
        }
    }
	
	protected override void Awake ()
	{
		base.Awake();
		
		UIEventListener.Get(searchGuildBtn.gameObject).onClick += OnSearchGuildClick;

        guildPolicySelector.OnSelectionChanged += SorterSelectionChangedHandler;
        guildPolicySelector.DataProvider = ModuleBase<GuildModule>.Instance.ListFilterGuildItem();
	}
	
	void OnSearchGuildClick(GameObject go)
	{
		// Unlike the adventure hall search, the name is sent without a word check, including when
		// it is empty.
		ModuleBase<GuildModule>.Instance.SearchGuild(inputGuildName.value, SelectGuildType, false, RefreshUI);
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
