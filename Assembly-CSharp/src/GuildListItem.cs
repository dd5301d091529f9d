/*
 * Renders one guild row in a search list and lets the player apply to that guild or withdraw an
 * application. Assigning Data goes through Redraw into UpdateInfo, which fills the labels and then
 * sets the apply state by matching the guild ID against GuildModule.AppliedGuildList. A click
 * first has to pass the guild penalty cooldown. It then cancels an existing application, or
 * applies if the applied count is under LimitAppliedGuild. The isApplied field and the button look
 * change only through SetIsApply, which runs on every redraw and in the server callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DivinaMProtocol.Common;

public class GuildListItem : AbstractItemRenderer
{
	public UILabel labelGuildName;
	public UILabel labelGuildLevel;
	public UILabel labelGuildType;
	public UILabel labelGuildMembers;

	public UILabel labelIsApply;
	public DNMButton applyBtn;
	public UISprite spriteIsApply;

	/// <summary>
	/// Cached copy of Data cast to GuildDataInfo. It is null when Data is another type, and in that
	/// case UpdateInfo leaves the row untouched.
	/// </summary>
	GuildDataInfo myGuildData;
	/// <summary>
	/// Holds the value from the last SetIsApply call and decides whether a click cancels or
	/// applies.
	/// </summary>
	bool isApplied;
	public override object Data
	{
		set
		{
			myGuildData = value as GuildDataInfo;
			base.Data = myGuildData;
			Redraw();
		}
	}
	protected override void Awake()
	{
		base.Awake();

		// Subscribed once per instance in Awake, so rebinding Data adds no further handlers.
		UIEventListener.Get(applyBtn.gameObject).onClick += OnApplyClick;
	}
	protected override void Start ()
	{
		base.Start();

		UpdateInfo();
	}
	protected override void Initialize()
	{
		Invalidate(false);
	}
	protected override void Redraw()
	{
		UpdateInfo();
	}
	void UpdateInfo()
	{
		myGuildData = Data as GuildDataInfo;
		if (myGuildData != null)
		{
			int MaxGuildLevel = 20;
			MaxGuildLevel = ConstDataUtil.GetIVariable((int)BASE_VALUE_ID.GULID_MAX_LV);
			// Caps the shown level at the configured maximum: a guild at level 25 with a maximum
			// of 20 displays "LV.20".
			int guildLevel = Math.Min(myGuildData.m_GuildLv, MaxGuildLevel);

			labelGuildName.text = myGuildData.m_GuildName;
			labelGuildLevel.text = "LV." + guildLevel.ToString();
			
			labelGuildType.text = ModuleBase<GuildModule>.Instance.GetGuildTypeStr(myGuildData.m_GuildType);
			labelGuildMembers.text = ConstDataUtil.GetUIText((int)TEXT_ID.GUILD_MEMBERS_SPACE, myGuildData.m_MemberNum.ToString(), myGuildData.m_MemberMaxNum.ToString());

			// Resets the row to the not-applied look first, because a reused row may still show
			// the previous guild's state. The loop below switches it back on only when a guild ID
			// matches.
			SetIsApply(false);

			if (ModuleBase<GuildModule>.Instance.AppliedGuildList != null && ModuleBase<GuildModule>.Instance.AppliedGuildList.Count > 0)
			{
				List<GuildDataInfo> appliedGuildList = ModuleBase<GuildModule>.Instance.AppliedGuildList;
				for (int i = 0; i < appliedGuildList.Count; i++)
				{
					if (myGuildData.ID == appliedGuildList[i].ID)
					{
						SetIsApply(true);
						break;
					}
				}
			}
		}
	}
	protected override void Destroy()
	{
	}
	void OnApplyClick (GameObject go)
	{
		int GuildCD = ConstDataUtil.GetIVariable((int)BASE_VALUE_ID.GULID_PENALTYCD);
		int LeaveTime = ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime;
		
		// Example with made-up values: a penalty time of 1000 and a cooldown of 3600 allow clicks
		// from timestamp 4600 onward.
		if (ServerTime.UnixTimeStamp >= LeaveTime + GuildCD)
		{
            List<GuildDataInfo> AppliedList = ModuleBase<GuildModule>.Instance.AppliedGuildList;

			if (isApplied)
			{
				// The state changes only inside the callback, so isApplied keeps its old value
				// until the server answers.
				ModuleBase<GuildModule>.Instance.CancleAppliedGuild(myGuildData, () =>
				{
                    UnityEngine.Debug.Log("SetIsApply(false);");
					SetIsApply(false);
				});
			}
			else if (!(AppliedList != null && AppliedList.Count >= ModuleBase<GuildModule>.Instance.LimitAppliedGuild))
			{
				ModuleBase<GuildModule>.Instance.ApplyGuild(myGuildData, () =>
				{
					SetIsApply(true);
				});
			}
            else
            {
				DNMTools.ShowMessage(ConstDataUtil.GetUIText((int)TEXT_ID.BE_FULL_APPLY_GUILD, ModuleBase<GuildModule>.Instance.LimitAppliedGuild));
            }
		}
		else
		{
			// Remaining seconds are the cooldown minus the elapsed time. With a cooldown of 3600,
			// a penalty at 1000 and now at 2000, this gives 2600, and span.Hours is 0. If the
			// penalty time lies in the future, the result exceeds the cooldown and is clamped to
			// it.
			int leaveTime = ServerTime.UnixTimeStamp - LeaveTime;
			leaveTime = GuildCD - leaveTime;
			
			if (leaveTime > GuildCD)
			{
				leaveTime = GuildCD;
			}
			
			TimeSpan span = new TimeSpan(0, 0, leaveTime);
			DNMTools.ShowMessage(ConstDataUtil.GetUIText((int)TEXT_ID.CANT_DO_REMAINING, span.Hours.ToString()));
		}
	}
	void SetIsApply(bool isApply)
	{
		if (isApply)
		{
			labelIsApply.text = ConstDataUtil.GetUIText((int)TEXT_ID.CANCLE_APPLIED_GUILD);
			spriteIsApply.spriteName = "U_MAIN_010_BUTTON_03";
			applyBtn.hoverSprite = "U_MAIN_010_BUTTON_03";
			applyBtn.normalSprite = "U_MAIN_010_BUTTON_03";
			isApplied = isApply;
			// In the applied-guild view an applied row keeps its button visible, labelled for
			// cancelling. In any other view the button is hidden.
			if (!ModuleBase<GuildModule>.Instance.isEnterAppliedGuildUI)
			{
				NGUITools.SetActive(applyBtn.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(applyBtn.gameObject, true);
			}
		}
		else
		{
            labelIsApply.text = ConstDataUtil.GetUIText((int)TEXT_ID.APPLY_TO_GUILD);
            UnityEngine.Debug.Log("labelIsApply.text");
			spriteIsApply.spriteName = "U_MAIN_010_BUTTON";
            UnityEngine.Debug.Log("spriteIsApply.spriteName");
			applyBtn.hoverSprite = "U_MAIN_010_BUTTON";
            UnityEngine.Debug.Log("applyBtn.hoverSprite");
			applyBtn.normalSprite = "U_MAIN_010_BUTTON";
            UnityEngine.Debug.Log("applyBtn.normalSprite");
			isApplied = isApply;
            UnityEngine.Debug.Log("isApplied");
			NGUITools.SetActive(applyBtn.gameObject, true);
            UnityEngine.Debug.Log("NGUITools.SetActive(applyBtn.gameObject, true);");
		}
	}
}
