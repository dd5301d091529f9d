/*
 * Guild founding form. OnShow clears the name field and fills the requirement labels from
 * configuration variables. OnCreateGuildClick runs its checks in order: no pending application,
 * player level, gold, name words, then the leave cooldown. The first failing check shows one
 * message and returns before GuildModule is asked to create the guild. On success the module calls
 * CreateGuildSuccess, whose popup button opens the guild hall, and cancel goes back a page.
 */
using System;
using UnityEngine;

public class CreateGuildController : UIViewContainer
{
	
	public TypeSelector guildPolicySelector;
	public GameObject createGuildBtn;
    public GameObject cancleBtn;

	public UIInput inputGuildName;
	
	public UILabel labelCreateGuildNeedLevel;
	public UILabel labelCreateGuildNeedGold;
	public UILabel labelGuildNameLimit;
		
	/// <summary>
	/// Policy type sent with the create request. It stays 0 until the selector raises a change.
	/// </summary>
	private short CreateGuildType;
	
	public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(1058);
        }
    }
	
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
		
		UIEventListener.Get(createGuildBtn).onClick += OnCreateGuildClick;
        UIEventListener.Get(cancleBtn).onClick += OnCancle;
		
		guildPolicySelector.OnSelectionChanged += SorterSelectionChangedHandler;
		guildPolicySelector.DataProvider = ModuleBase<GuildModule>.Instance.ListFilterGuildItem();
	}
	
	protected override void OnShow (object info)
	{
		inputGuildName.value = string.Empty ;
		
		labelCreateGuildNeedLevel.text = ConstDataUtil.GetUIText(1060,ConstDataUtil.GetIVariable(268));
		
		// "{0:0,0}" groups thousands, so 1500000 shows as 1,500,000, and a value under 10 still
		// shows two digits, such as 05.
		labelCreateGuildNeedGold.text = String.Format("{0:0,0}",ConstDataUtil.GetIVariable(269));
		
		labelGuildNameLimit.text = ConstDataUtil.GetUIText(1062,ConstDataUtil.GetIVariable(321));
        
	}
	
	void OnCreateGuildClick(GameObject go)
	{
        if (ModuleBase<GuildModule>.Instance.AppliedGuildList != null && ModuleBase<GuildModule>.Instance.AppliedGuildList.Count > 0)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1411));
            return;
        }

		int needLevel = 0;
		int curLevel = 0;
		int needGold = 0;
		
		needLevel = ConstDataUtil.GetIVariable(268);
		// The player's level is derived from total experience rather than read directly.
		curLevel = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp,1);
		needGold = ConstDataUtil.GetIVariable(269);
		if (curLevel < needLevel)
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(1067));
			return;
		}
		
		if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold < needGold)  
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(1068));
			return;
		}
		
		string guildName = inputGuildName.value;
		if (ConstDataUtil.CheckDirtyGuildName(guildName))
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(1033,ConstDataUtil.GetIVariable(320),ConstDataUtil.GetIVariable( 321 ) ) );
			return ;
		}
		
        int guildPenalityTime = ConstDataUtil.GetIVariable(308);
        int lastGuildPenlaty = ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime;
        // Creation is allowed once the configured cooldown, in seconds, has passed since the
        // stored guild penalty time.
        if (ServerTime.UnixTimeStamp >= lastGuildPenlaty + guildPenalityTime)
        {
            ModuleBase<GuildModule>.Instance.CreateGuild(guildName, CreateGuildType, CreateGuildSuccess);
        }
        else
        {
            // Remaining time is cooldown minus elapsed, so a cooldown of 86400 with the penalty
            // 3600 s ago gives 82800 s. A penalty time ahead of server time makes elapsed
            // negative, so the remainder is capped at the full cooldown.
            int timeSpan = ServerTime.UnixTimeStamp - lastGuildPenlaty;
            timeSpan = guildPenalityTime - timeSpan;
            if (timeSpan > guildPenalityTime)
                timeSpan = guildPenalityTime;
            TimeSpan ts = new TimeSpan(0, 0, timeSpan);
            // Only the Hours component is shown: 82800 s shows 23, and anything under an hour
            // shows 0.
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1169, ts.Hours.ToString()));
        }
    }
	
	void CreateGuildSuccess()
	{
		ButtonParam param;
	    
		param = new ButtonParam();
		param.buttonText = ConstDataUtil.GetUIText(522);
		param.buttonCallback = GoToGuildHall;
			
		string strMsg = ConstDataUtil.GetUIText(1035);
		// Single-button popup whose callback opens the guild hall page.
		Singleton<UIManager>.Instance.Popup(UIName.CheckBox,new MessageBoxShower(strMsg,param),false,false, false);
	}
	
	void GoToGuildHall(GameObject go)
	{
		Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildHall,null);
	}
	
	private void SorterSelectionChangedHandler(MenuData obj)
	{
		CreateGuildType = (short)obj.Data;
	}

    void OnCancle(GameObject go)
    {
        Singleton<UIManager>.Instance.OpenPrevPage(null);
    }
}
