/*
 * Main page of the player's own guild. OnShow requests the guild from GuildModule and fills
 * labels, the experience bar, the notice board and the application mark from the module's cached
 * data. It also subscribes to guild war timing events that toggle a battle mark, and OnHide drops
 * those subscriptions. GuildModule.MyClass decides which controls stay usable: members lose the
 * application list, and anyone but the president loses board editing and the policy selector. Pet,
 * talent and war buttons appear only when their configuration variables are nonzero.
 */
using DivinaMProtocol.Common;
using UnityEngine;
using System;

public class GuildController : UIViewContainer
{
	
	/// <summary>
	/// Copy of GuildModule.MyGuild taken in UpdateGuildInfoUI. When it is null, the board handlers
	/// do nothing.
	/// </summary>
	private GuildDataInfo myGuild;
	
	public UILabel labelGuildLevel;
	public UILabel labelGuildName;
	public UILabel labelGuildPresidentName;
	public UILabel labelGuildMembers;
	public UILabel labelGuildExp;
    public UILabel labelGuildPublicNotice;
	
	public UISlider sliderGuildExp;
	
	public UIButton guildMembersBtn;
	public UIButton guildSearchBtn;
	public UIButton applyListBtn;
	public UIButton editGuildBoardBtn;
    public UIButton dropOutGuildBtn;
    public UIButton guildHallBtn;
    public UIButton guildPetBtn;
    public UIButton guildTalentBtn;
    public UIButton guildWarBtn;
    public UIButton openGuildBoardBtn;
    public UIButton messageTip;
    
    public UIInput inputGuildPublicNotice;

    public TypeSelector guildPolicySelector;
    public GameObject guildPolicyCollider;
	
	/// <summary>
	/// Last policy type picked; the selection handler has already sent it to the server.
	/// </summary>
	private short myGuildType;

    public NotifyMark notifyMarkInBattleRound;
	
	#region IUIContainer implementation
	public override string Title {
		get
        {
			return ConstDataUtil.GetUIText(1002);
        }
	}
	
	#endregion

    #region UIView implementation
    public NotifyMark notifyMark;

	#endregion
    protected override void Awake()
    {
        base.Awake();
        Debug.Log("Const Data IVar(362~364) : " + ConstDataUtil.GetIVariable(362).ToString() + "____" + ConstDataUtil.GetIVariable(363).ToString() + "____" + ConstDataUtil.GetIVariable(364).ToString());
        // Each feature button is active only when its configuration variable is nonzero.
        NGUITools.SetActive(guildPetBtn.gameObject, (ConstDataUtil.GetIVariable(363)==0)?false:true);
        NGUITools.SetActive(guildTalentBtn.gameObject, (ConstDataUtil.GetIVariable(362) == 0) ? false : true);
        NGUITools.SetActive(guildWarBtn.gameObject, (ConstDataUtil.GetIVariable(364) == 0) ? false : true);
        // The battle mark starts hidden, and UpdateNotifyIsInBattle shows it later.
        notifyMarkInBattleRound.Stop();
        NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);

        UIEventListener.Get(guildSearchBtn.gameObject).onClick += OnSearchGuildClick;
        UIEventListener.Get(editGuildBoardBtn.gameObject).onClick += OnEditGuildBoardClick;
        UIEventListener.Get(guildMembersBtn.gameObject).onClick += OnGuildMembersClick;
        UIEventListener.Get(applyListBtn.gameObject).onClick += OnGuildApplyListClick;
        UIEventListener.Get(dropOutGuildBtn.gameObject).onClick += OnDropOutGuildClick;
        UIEventListener.Get(guildPetBtn.gameObject).onClick += OnOpenGuildPetClick;
        UIEventListener.Get(guildTalentBtn.gameObject).onClick += OnOpenGuildTalentClick;
        UIEventListener.Get(guildWarBtn.gameObject).onClick += OnOpenGuildWarClick;
        UIEventListener.Get(openGuildBoardBtn.gameObject).onClick += OnOpenGuildBoardClick;
        UIEventListener.Get(messageTip.gameObject).onClick += OnMessageTipClick;

        guildPolicySelector.OnSelectionChanged += SorterSelectionChangedHandler;
        
    }

    protected override void Start()
    {
        base.Start();
        guildPolicySelector.DataProvider = ModuleBase<GuildModule>.Instance.ListFilterGuildItem();
        // Only the president keeps the selector's collider enabled, so only the president can
        // change the policy and trigger UpdateGuildTypeByID.
        if (ModuleBase<GuildModule>.Instance.MyClass != (int)ConstDef.eGuildClass.PRESIDENT)
        {
            guildPolicyCollider.collider.enabled = false;
        }
    }

    protected override void OnShow(object info)
    {
        // No callback is passed, so UpdateGuildInfoUI reads whatever guild data the module holds
        // right after the request.
        ModuleBase<GuildModule>.Instance.GetMyGuildDataByID();
        UpdateGuildInfoUI();

        // Removing before adding keeps a single subscription per handler however many times the
        // view is shown.
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick += UpdateNotifyIsInBattle;

        // The handlers are attached first, so any event raised during this update reaches the
        // battle mark.
        ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();
    }

    private void UpdateGuildInfoUI()
    {
        // The application mark is cleared first and shown again only when applications exist, so a
        // count from an earlier refresh does not linger.
        HideCount();
        myGuild = ModuleBase<GuildModule>.Instance.MyGuild;
        if (myGuild != null)
        {  
            long guildExp = (long)myGuild.m_GuildExp;
            int guildLevel = ConstDataUtil.GetGuildLevel(guildExp, 1);
            // The stored guild level is written back before it is capped at the maximum below.
            ModuleBase<GuildModule>.Instance.MyGuild.m_GuildLv = (short)guildLevel;
            int maxGuildLevel = 20;
            {
                maxGuildLevel = ConstDataUtil.GetIVariable(325);                
            }
            // Example: experience worth level 22 with a maximum of 20 gives 20. Both rows below
            // are then level 20, nextExp is that level's total, and any larger experience is
            // clamped so the bar reads full.
            guildLevel = Math.Min(guildLevel, maxGuildLevel);

            int expLevel = 0;
            if (guildLevel == maxGuildLevel)
            {
                expLevel = guildLevel;
            }
            else
            {
                // Below the maximum the target is the next level's cumulative total. The label
                // therefore shows total experience over that total, not progress within the level.
                expLevel = guildLevel + 1;
            }

            // Row keys come from the level passed through HalfToFull with width 4.
            LEVEL_DATA mLevelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(guildLevel, 4));
            LEVEL_DATA nLevelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(expLevel, 4));
            int nextExp = nLevelData.n_GUILD_TOTALEXP;
            if (guildExp > nextExp)
            {
                guildExp = nextExp;
            }
            
            labelGuildLevel.text = "LV " + guildLevel;
			labelGuildName.text = ConstDataUtil.GetUIText(1003,"[FFFF00]"+ myGuild.m_GuildName +"[-]" );

			labelGuildPresidentName.text =ConstDataUtil.GetUIText(1012,myGuild.m_LeaderName);
            labelGuildMembers.text = ConstDataUtil.GetUIText(1014, ModuleBase<GuildModule>.Instance.GuildMembersNumber, ModuleBase<GuildModule>.Instance.GuildMembersSpace);
            labelGuildExp.text = guildExp + "/" + nextExp;
            if (myGuild.m_GuildBoard != null)
            {
                if (myGuild.m_GuildBoard.Length > 48)  ///> 24 full width characters cann't display in one line
                {
                    labelGuildPublicNotice.overflowMethod = UILabel.Overflow.ShrinkContent;
                }
                else
                {
                    labelGuildPublicNotice.overflowMethod = UILabel.Overflow.ClampContent;
                }
                inputGuildPublicNotice.value = myGuild.m_GuildBoard;
                labelGuildPublicNotice.text = myGuild.m_GuildBoard;
            }
            else
            {
                // Without board text, the same placeholder goes into both the input and the label.
                inputGuildPublicNotice.value = ConstDataUtil.GetUIText(1358); 
			    labelGuildPublicNotice.text = ConstDataUtil.GetUIText(1358); 
            } 
            // Bar fill is the same ratio the label shows, at most 1 after the clamp above.
            sliderGuildExp.value = (float)guildExp / (float)nextExp;
            
            if (ModuleBase<GuildModule>.Instance.GuildApplyList != null && ModuleBase<GuildModule>.Instance.GuildApplyList.Count > 0)
            {
                ShowCount(ModuleBase<GuildModule>.Instance.GuildApplyList.Count);
            }
        }
		
		// This method only hides these buttons and shows none of them again.
		if (ModuleBase<GuildModule>.Instance.MyClass == (int)ConstDef.eGuildClass.MEMBER)
		{
			NGUITools.SetActive(applyListBtn.gameObject,false);
		}

        
		if (ModuleBase<GuildModule>.Instance.MyClass != (int)ConstDef.eGuildClass.PRESIDENT)
		{
			NGUITools.SetActive(openGuildBoardBtn.gameObject,false);
		}
		
		// Every refresh leaves edit mode by hiding the save button and disabling the input. That
		// includes the refresh after a board save, since this method is the save callback.
		NGUITools.SetActive(editGuildBoardBtn.gameObject,false);
		inputGuildPublicNotice.enabled = false;
        inputGuildPublicNotice.collider.enabled = false;
    }

    protected override void OnHide()
    {
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;
    }

    void OnSearchGuildClick(GameObject go)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildHallSearchGuild, null);
    }
	
	void OnOpenGuildBoardClick(GameObject go)
	{
        // Edit mode enables the input and its collider and shows the save button. The next refresh
        // or a save turns it off again.
        if (myGuild != null)
        {
		    inputGuildPublicNotice.collider.enabled = true;
		    inputGuildPublicNotice.enabled = true;		
		    NGUITools.SetActive(editGuildBoardBtn.gameObject,true);
        }
	}
	
	void OnEditGuildBoardClick(GameObject go)
	{
        if (myGuild != null)
        {
			string GuildBoard = inputGuildPublicNotice.value;
			// A rejected text returns before edit mode closes, so the player can change it.
			if (ConstDataUtil.CheckDirtyGuildPublicNotice(GuildBoard))
			{
				DNMTools.ShowMessage(ConstDataUtil.GetUIText(1230,ConstDataUtil.GetIVariable(323)));
				return ;
			}
            if (GuildBoard.Length > 48)  ///> 24 full width characters cann't display in one line
            {
                labelGuildPublicNotice.overflowMethod = UILabel.Overflow.ShrinkContent;
            }
            else
            {
                labelGuildPublicNotice.overflowMethod = UILabel.Overflow.ClampContent;
            }
			// The server edit gets the full refresh as its callback, but edit mode closes right
			// away without waiting for it.
			ModuleBase<GuildModule>.Instance.EditGuildBoard(inputGuildPublicNotice.value,UpdateGuildInfoUI);
			inputGuildPublicNotice.enabled = false;
            inputGuildPublicNotice.collider.enabled = false;
			NGUITools.SetActive(editGuildBoardBtn.gameObject,false);
        }
	}
	
	void OnGuildMembersClick(GameObject go)
	{
        ModuleBase<GuildModule>.Instance.GetGuildMember(GoGuildMembersList);
	}
	
	void OnDropOutGuildClick(GameObject go)
	{
        // if not at battle time ,show unAllowRetrieveGuild warning 
        if (!ModuleBase<GuildWarModule>.Instance.isAllowRetrieveGuild)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1400));
            return;
        }

        ButtonParam param;
        
		param = new ButtonParam();
        param.buttonText = ConstDataUtil.GetUIText(522);
        // First confirmation. A sole remaining member gets a second warning popup before leaving,
        // while anyone else leaves at once.
        param.buttonCallback = (goo) =>
        {

            // The member count is read when the button is pressed, not when the popup opened.
            if (ModuleBase<GuildModule>.Instance.GuildMembersNumber == 1)
            {
                ButtonParam confirmParam;

                confirmParam = new ButtonParam();
                confirmParam.buttonText = ConstDataUtil.GetUIText(522);
                confirmParam.buttonCallback = (button) =>
                {
                    ModuleBase<GuildModule>.Instance.DropOutGuild(null);                    
                };
                
                ButtonParam cancelParam;
                cancelParam = new ButtonParam();
                // The cancel button has no callback.
                cancelParam.buttonText = ConstDataUtil.GetUIText(523);

                string lastMemberMsg = ConstDataUtil.GetUIText(1233);
                Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(lastMemberMsg, confirmParam, cancelParam));
            }
            else
            {
                ModuleBase<GuildModule>.Instance.DropOutGuild(null); 
            }
            };
       
        ButtonParam param2;
        param2 = new ButtonParam();
        param2.buttonText = ConstDataUtil.GetUIText(523);

        // The configured time in seconds is shown in whole hours by integer division, so 5400
        // shows 1 and 86400 shows 24. CreateGuildController uses the same variable as its creation
        // cooldown.
        int hour = ConstDataUtil.GetIVariable(308) / 3600;
        string strMsg = ConstDataUtil.GetUIText(1026,hour.ToString());
        Singleton<UIManager>.Instance.Popup(UIName.CheckBox,new MessageBoxShower(strMsg,param,param2));
		
	}
	
	void GoGuildMembersList()
	{
		Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildMembersList,null);
	}
	
	void OnGuildApplyListClick(GameObject go)
	{
        GoGuildApplyList();
	}
	
	void GoGuildApplyList()
	{
		Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildApplyList,null);
	}
	
	private void SorterSelectionChangedHandler(MenuData obj)
	{
		myGuildType = (short)obj.Data;

        // Each selection change is sent to the server immediately, with no confirmation.
        ModuleBase<GuildModule>.Instance.UpdateGuildTypeByID(myGuildType);
	}

    void OnOpenGuildPetClick(GameObject go)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildPet, null);
    }

    void OnOpenGuildTalentClick(GameObject go)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildTalent, null);
    }

    void OnOpenGuildWarClick(GameObject go)
    {
		// Unlike the other feature buttons, the war page opens through the war module's page
		// controller, which loads data before showing it.
		ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWar,false);
    }
    #region UI_Notify_Mark

    /// <summary>
    /// The mark is stopped and then deactivated, and ShowCount reverses both with a count.
    /// </summary>
    public void HideCount()
    {
        notifyMark.Stop();
        NGUITools.SetActive(notifyMark.gameObject, false);
    }

    public void ShowCount(int num)
    {
        NGUITools.SetActive(notifyMark.gameObject, true);
        notifyMark.Show(num);
    }

    #endregion
    #region GuildBattleTips

    /// <summary>
    /// Subscribed to both the time update and the tick events, so the battle mark follows
    /// isInBattleRound on each of them. When shown, the mark is given 0.
    /// </summary>
    private void UpdateNotifyIsInBattle()
    {
        if (ModuleBase<GuildWarModule>.Instance.isInBattleRound)
        {
            NGUITools.SetActive(notifyMarkInBattleRound.gameObject, true);
            notifyMarkInBattleRound.Show(0);
        }
        else
        {
            notifyMarkInBattleRound.Stop();
            NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);
        }
    }

    private void OnMessageTipClick(GameObject a_gameObject)
    {
        ButtonParam param;

        param = new ButtonParam();
        param.buttonText = ConstDataUtil.GetUIText(522);
        param.buttonCallback =null;
        // Information-only popup with one confirm button that has no callback, plus its own title
        // set in white.
        param.buttonType = ButtonParam.MessageBoxButtonType.Confirm ;

        MessageBoxShower mbs = new MessageBoxShower(ConstDataUtil.GetUIText(1393), param);
        mbs.strTitle = ConstDataUtil.GetUIText(1398);
        mbs.titleColor = Color.white;

        Singleton<UIManager>.Instance.Popup(UIName.GuildWarMessageBox, mbs, false, false, false); 
    }

    #endregion

}
