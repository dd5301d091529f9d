/*
 * Shows a list of guilds and, while the guild penalty cooldown runs, a countdown of the time left.
 * OnShow reads the player's last penalty time and starts UpdateGuildPenaltyTime. That method
 * reschedules itself every second until the cooldown has passed, then hides the timer group. When
 * opened in applied-guild mode, the screen reports an empty application list, and hiding the
 * screen clears that mode flag.
 */
using UnityEngine;
using System.Collections.Generic;

using DivinaMProtocol.Common;

public class SearchGuildController : UIViewContainer
{
	public UIItemList listView;
	public GameObject groupQuitGuildTimer;
	public UILabel labelTimeRemaining;

	int m_iLastGuildPenaltyTime;
	int m_iQuitGuildCD;
	
	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText((int)TEXT_ID.UI_NAME_SEARCH_GUILD);
		}
	}
	protected override void Awake()
	{
		// Reads the cooldown before base.Awake, so it is set before any base setup runs.
		m_iQuitGuildCD = ConstDataUtil.GetIVariable((int)BASE_VALUE_ID.GULID_PENALTYCD);
		
		base.Awake();
	}
	protected override void Start ()
	{
		base.Start();
	}
	protected override void OnShow (object info)
	{
		m_iLastGuildPenaltyTime = ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime;
		
		UpdateGuildPenaltyTime();
		
		// The show argument must be a List<GuildDataInfo>; any other type throws on this cast.
		List<GuildDataInfo> listGuild = (List<GuildDataInfo>)info;
		listView.DataProvider = listGuild;
		listView.Invalidate (true);
		listView.Refresh(true);
	}
	protected override void OnShowLater()
	{
		base.OnShowLater ();

		if (ModuleBase<GuildModule>.Instance.isEnterAppliedGuildUI)
		{
			if (ModuleBase<GuildModule>.Instance.AppliedGuildList == null || 
				ModuleBase<GuildModule>.Instance.AppliedGuildList.Count < 1)
				DNMTools.ShowMessage(ConstDataUtil.GetUIText((int)TEXT_ID.APPLIED_GUILD_NONE));
		}
	}
	protected override void OnHide()
	{
		base.OnHide();

		// Resets the flag so the next opening is a plain search unless the caller sets it again.
		ModuleBase<GuildModule>.Instance.isEnterAppliedGuildUI = false;
	}

	void UpdateGuildPenaltyTime()
	{
		// Cancels any pending call first, so repeated shows keep a single one-second timer.
		CancelInvoke();
		
		if (ServerTime.UnixTimeStamp >= m_iLastGuildPenaltyTime + m_iQuitGuildCD)
		{
			NGUITools.SetActive(groupQuitGuildTimer, false);
		}
		else
		{
			NGUITools.SetActive(groupQuitGuildTimer, true);
			
			int leaveTime = ServerTime.UnixTimeStamp - m_iLastGuildPenaltyTime;
			leaveTime = m_iQuitGuildCD - leaveTime;
			
			if(leaveTime > m_iQuitGuildCD)
			{
				leaveTime = m_iQuitGuildCD;
			}
			
			System.TimeSpan span = new System.TimeSpan( 0, 0 , leaveTime );		
			
			// Shows hours and minutes as hh:mm; for example, 5700 seconds left displays "01:35".
			labelTimeRemaining.text = string.Format("{0:00}:{1:00}", span.Hours, span.Minutes);
			Invoke("UpdateGuildPenaltyTime", 1);
		}
	}
}
