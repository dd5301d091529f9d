/*
 * Popup for acting on one guild member: promote, demote, view their profile, or remove them.
 * OnShow binds every button, then unbinds and greys out the ones the viewer's MyClass does not
 * permit. OnHide clears all handlers so the next show starts with none. Each server callback
 * refreshes the roster through the GuildMembersController found in Awake, updates the member's
 * local m_Class, and closes the popup through OnCancleClick, which restores the button colours
 * before closing.
 */
using UnityEngine;

using DivinaMProtocol.Common;

public class ManageGuildMemberController : UIViewContainer
{
	public UIButton upRankBtn;
	public UIButton downRankBtn;
	public UIButton addFriendBtn;
	public UIButton removeMemberBtn;
	public UIButton cancleBtn;

	/// <summary>
	/// These colours are copied from upRankBtn in Awake, and EnableBtnColor applies them to every
	/// managed button.
	/// </summary>
	Color BtnStateColor_Disabled;
	Color BtnStateColor_Hover;
	Color BtnStateColor_Pressed;
	Color BtnStateColor_DefaultColor;

	GuildMemberData myGuildMember;
	public GuildMembersController controllerGMC;

	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText((int)TEXT_ID.GUILD_MEMBER_TITLE);
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		// Finds the roster panel by its scene object name, so that panel must already exist when
		// this popup wakes.
		controllerGMC = GameObject.Find("Panel - GuildMembersList(Clone)").GetComponent<GuildMembersController>();
		SaveBtnStateColor();
	}
	protected override void OnShow (object info)
	{
		UIEventListener.Get(upRankBtn.gameObject).onClick += OnUpRankClick;
		UIEventListener.Get(downRankBtn.gameObject).onClick += OnDownRankClick;
		UIEventListener.Get(addFriendBtn.gameObject).onClick += OnComradeListItemClick;
		UIEventListener.Get(removeMemberBtn.gameObject).onClick += OnForceMemberLeaveClick;
		UIEventListener.Get(cancleBtn.gameObject).onClick += OnCancleClick;

		// This is null if info is not a GuildMemberData. The MyClass 2 branch and every click
		// handler then dereference it.
		myGuildMember = info as GuildMemberData;

		// MyClass 1 loses promote, demote and remove. MyClass 2 loses promote and demote, and can
		// remove only members whose m_Class is neither 2 nor 3. Any other MyClass keeps all
		// buttons.
		if (ModuleBase<GuildModule>.Instance.MyClass == 1)
		{
			UIEventListener.Get(upRankBtn.gameObject).onClick -= OnUpRankClick;
			DisableBtnColor(upRankBtn);

			UIEventListener.Get(downRankBtn.gameObject).onClick -= OnDownRankClick;
			DisableBtnColor(downRankBtn);

			UIEventListener.Get(removeMemberBtn.gameObject).onClick -= OnForceMemberLeaveClick;
			DisableBtnColor(removeMemberBtn);
		}
		else if (ModuleBase<GuildModule>.Instance.MyClass == 2)
		{
			UIEventListener.Get(upRankBtn.gameObject).onClick -= OnUpRankClick;
			DisableBtnColor(upRankBtn);

			UIEventListener.Get(downRankBtn.gameObject).onClick -= OnDownRankClick;
			DisableBtnColor(downRankBtn);

			if (myGuildMember.m_Class == 3 || myGuildMember.m_Class == 2)
			{
				UIEventListener.Get(removeMemberBtn.gameObject).onClick -= OnForceMemberLeaveClick;
				DisableBtnColor(removeMemberBtn);
			}
		}
	}
	protected override void OnHide ()
	{
		base.OnHide ();
		// Assigning null drops every subscriber, including handlers added on earlier shows, so the
		// += calls in OnShow never stack.
		UIEventListener.Get(upRankBtn.gameObject).onClick = null;
		UIEventListener.Get(downRankBtn.gameObject).onClick = null;
		UIEventListener.Get(addFriendBtn.gameObject).onClick = null;
		UIEventListener.Get(removeMemberBtn.gameObject).onClick = null;
		UIEventListener.Get(cancleBtn.gameObject).onClick = null;
	}

	/// <summary>
	/// Sets every state colour to the disabled colour so hover and press show no feedback. The
	/// click itself is blocked because OnShow removes the handler.
	/// </summary>
	void DisableBtnColor(UIButton myBtn)
	{
		myBtn.SetState(UIButtonColor.State.Disabled, true);
		myBtn.hover = myBtn.disabledColor;
		myBtn.pressed = myBtn.disabledColor;
		myBtn.defaultColor = myBtn.disabledColor;
	}
	void EnableBtnColor(UIButton myBtn)
	{
		myBtn.SetState(UIButtonColor.State.Normal, true);
		myBtn.hover = BtnStateColor_Hover;
		myBtn.pressed = BtnStateColor_Pressed;
		myBtn.defaultColor = BtnStateColor_DefaultColor;
	}
	void SaveBtnStateColor()
	{
		// Only upRankBtn's colours are saved, so after EnableBtnColor all three buttons share
		// upRankBtn's colours.
		BtnStateColor_Disabled = upRankBtn.disabledColor;
		BtnStateColor_Hover = upRankBtn.hover;
		BtnStateColor_Pressed = upRankBtn.pressed;
		BtnStateColor_DefaultColor = upRankBtn.defaultColor;
	}
	void OnWarningCantDoClick(GameObject go)
	{
		DNMTools.ShowMessage(ConstDataUtil.GetUIText((int)TEXT_ID.CANNT_DO_THIS));
	}
	void OnUpRankClick (GameObject go)
	{
		// Promoting a class 2 member to class 3 needs confirmation; the handler sits on the
		// YES_TEXT button while the NO_TEXT button has no callback.
		if (myGuildMember.m_Class == 2)
		{
			ButtonParam btn1 = new ButtonParam();
			btn1.buttonText = ConstDataUtil.GetUIText((int)TEXT_ID.YES_TEXT);
			btn1.buttonCallback = (GameObject goo) =>
			{
				ModuleBase<GuildModule>.Instance.UpGuildMemberRank(myGuildMember.PlayerInfo.m_nPlayerID, myGuildMember.PlayerInfo.m_sPlayerName, ()=>
				{
					// This is the only path that reloads guild data before refreshing the roster.
					ModuleBase<GuildModule>.Instance.GetMyGuildDataByID ();
					controllerGMC.UpdateGuildMemberStatus();
					myGuildMember.m_Class = 3;
					OnCancleClick(null);
				});
			};

			ButtonParam btn2 = new ButtonParam();
			btn2.buttonText = ConstDataUtil.GetUIText((int)TEXT_ID.NO_TEXT);

			string message = ConstDataUtil.GetUIText((int)TEXT_ID.UP_GUILD_MANAGER_RANK);
			Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(message, btn1, btn2), false, false, false);
		}
		else if (myGuildMember.m_Class == 1)
		{
			ModuleBase<GuildModule>.Instance.UpGuildMemberRank(myGuildMember.PlayerInfo.m_nPlayerID, myGuildMember.PlayerInfo.m_sPlayerName, ()=>
			{
				controllerGMC.UpdateGuildMemberStatus();
				myGuildMember.m_Class = 2;
				OnCancleClick(null);
			});
		}
	}
	void OnDownRankClick (GameObject go)
	{
		// A member already at class 1 is left as is. Any other class is sent down and set to 1
		// locally once the server confirms.
		if (myGuildMember.m_Class == 1)
		{
			return;
		}
		ModuleBase<GuildModule>.Instance.DownGuildMemberRank(myGuildMember.PlayerInfo.m_nPlayerID, ()=>
		{
			controllerGMC.UpdateGuildMemberStatus();
			myGuildMember.m_Class = 1;
			OnCancleClick(null);
		});
	}
	void OnComradeListItemClick (GameObject go)
	{
		// Closes this popup before opening the profile page.
		OnCancleClick(null);
		Singleton<UIManager>.Instance.OpenNextPage(UIName.Social_ComradeBrief, myGuildMember.PlayerInfo);
	}
	void OnForceMemberLeaveClick (GameObject go)
	{
		// Removal is refused without contacting the server while GuildWarModule does not allow it.
		if (!ModuleBase<GuildWarModule>.Instance.isAllowRetrieveGuild)
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText((int)TEXT_ID.TIPS_UNABLE_TO_OPERATE));
			return;
		}

		ModuleBase<GuildModule>.Instance.ForceMemberToLeave(myGuildMember.PlayerInfo.m_nPlayerID, ()=>
		{
			controllerGMC.UpdateGuildMemberStatus();
			OnCancleClick(null);
		});
	}
    void OnCancleClick(GameObject go)
    {
        // Buttons go back to their normal colours before closing, so a later show starts from the
        // enabled look that OnShow then narrows.
        EnableBtnColor(removeMemberBtn);
        EnableBtnColor(upRankBtn);
        EnableBtnColor(downRankBtn);
        Singleton<UIManager>.Instance.Close(this, false);
    }
}
