/*
 * Builds the list of rival guild members for the player to challenge. On show it docks itself
 * under the right panel, registers with the page controller and disables the page's fight button.
 * It then sets the remaining-time label and makes CreateMatchList the only listener for rival list
 * updates. CreateMatchList rebuilds every row from the module's currentRivalList, and adds one
 * monster entry when the own guild has more members than there are rivals. Picking a selectable
 * rival stores it in the module, highlights its row and enables the fight button.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;

public class GuildWarViewOpponentListController : UIViewContainer
{
	private GuildWarPageController m_pageController;
	public GameObject guildRivalListGrid;
	public GameObject listViewItemPrefab;
	private GVGRivalMemberData GVGrivalData;

	public UILabel labelGVGRemainTime;//可挑戰時間

	/// <summary>
	/// The row components created by the list builders. ChangeSelectColor walks this list to
	/// recolour rows, so it must match the rows in the grid.
	/// </summary>
	private List<GuildWarRivalListItem> GvGItemList = new List<GuildWarRivalListItem>();

	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1285);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnShow(object a_info)
	{
		if (ModuleBase<GuildWarModule>.Instance.pageController != null)
		{
			m_pageController = ModuleBase<GuildWarModule>.Instance.pageController;
			
			transform.parent = m_pageController.rightPanel.transform;
			transform.Translate(Vector3.zero);
			
			m_pageController.currentView = this;
			m_pageController.currentUIName = UIName.GuildWarViewOpponentList;
			m_pageController.activeUIControl = UIName.GuildWarViewOpponentList;
			// The fight button stays disabled until OnClickRival accepts a selection.
			m_pageController.bottomGoFight.isEnabled = false;
		}

		// The module's CanPlayGVGTime value is inserted into text entry 1382.
		labelGVGRemainTime.text = ConstDataUtil.GetUIText(1382, ModuleBase<GuildWarModule>.Instance.CanPlayGVGTime);

		// Assigning null drops every earlier subscriber, not only this view's, before
		// CreateMatchList is added.
		ModuleBase<GuildWarModule>.Instance.OnGVGRivalListUpdate = null;
		ModuleBase<GuildWarModule>.Instance.OnGVGRivalListUpdate += CreateMatchList;

		CreateMatchList();
	}
	
	protected override void OnShowLater()
	{
	}
	
	protected override void OnHide()
	{
		m_pageController.activeUIControl = UIName.None;
	}

	protected override void OnHideLater()
	{
	}

	private void CreateTestMatchList()
	{
		// Builds ten generated entries and shuffles them. Entries 0 to 3 get result 1 and entries
		// 4 to 9 get result 0, so four of the ten are selectable before the shuffle mixes their
		// order.
		foreach (GuildWarRivalListItem item in GvGItemList)
		{
			NGUITools.DestroyImmediate(item);
		}
		GvGItemList.Clear();
		
		Transform trans = guildRivalListGrid.transform;
		if (trans != null && trans.childCount != 0)
		{
			while (trans.childCount > 0)
			{
				Transform child = trans.GetChild(0);
				
				if (child != null)
				{
					NGUITools.Destroy(child.gameObject);
				}
			}
		}
		
		List<GVGRivalMemberData> guildRivalMemberList = new List<GVGRivalMemberData>();
		
		for (int i = 0; i < 10; i++)
		{
			GVGRivalMemberData GVGrivalData = new GVGRivalMemberData();
			GVGrivalData.m_Identify = 0; 
			if (i > 3)
			{
				GVGrivalData.m_RivalResult = 0;
			}
			else
			{
				GVGrivalData.m_RivalResult = 1;
			}
			
			AdventurerInfo playInfo = new AdventurerInfo();
			playInfo.m_nPlayerLevel = 10;
			playInfo.m_sPlayerName = "鋼彈鐵血孤兒";
			playInfo.m_leaderCardInfo.m_iEXP = 9999;
			playInfo.m_leaderCardInfo.m_iRare = 3;
			playInfo.m_leaderCardInfo.m_iCardID = 1;
			GVGrivalData.PlayerInfo = playInfo;
			
			guildRivalMemberList.Add(GVGrivalData);
		}
		
		guildRivalMemberList.Shuffle();

		foreach (GVGRivalMemberData GVGrivalMemberInfo in guildRivalMemberList)
		{
			GameObject messageItem = NGUITools.AddChild(guildRivalListGrid, listViewItemPrefab);
			GuildWarRivalListItem rivalListInfoItemDate = messageItem.GetComponent<GuildWarRivalListItem>();
			if (rivalListInfoItemDate != null && GVGrivalMemberInfo != null)
			{
				rivalListInfoItemDate.SetData(GVGrivalMemberInfo);
				GvGItemList.Add(rivalListInfoItemDate);
			}
		}
		guildRivalListGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void CreateMatchList()
	{
		// With no grid or no rival list, the method returns before anything is cleared, so the
		// existing rows stay.
		if (guildRivalListGrid == null || ModuleBase<GuildWarModule>.Instance.currentRivalList == null)
		{
			return;
		}
		
		// The tracked components are destroyed first and the list is emptied. The loop below then
		// removes whatever child objects remain in the grid.
		foreach (GuildWarRivalListItem item in GvGItemList)
		{
			NGUITools.DestroyImmediate(item);
		}
		GvGItemList.Clear();
		
		Transform trans = guildRivalListGrid.transform;
		if (trans != null && trans.childCount != 0)
		{
			while (trans.childCount > 0)
			{
				Transform child = trans.GetChild(0);
				
				if (child != null)
				{
					NGUITools.Destroy(child.gameObject);
				}
			}
		}

		// Copied into a new list, so the filler entry added below never changes the module's
		// currentRivalList.
		List<GVGRivalMemberData> guildRivalMemberList = new List<GVGRivalMemberData>(ModuleBase<GuildWarModule>.Instance.currentRivalList);
		// Exactly one filler entry is added, however large the shortfall. For example, 20 guild
		// members against 18 rivals gives 19 rows.
		if (ModuleBase<GuildModule>.Instance.GuildMembersNumber > guildRivalMemberList.Count)
		{
			// The filler's card ID is a monster ID read from constant variable 368. Its level
			// comes from the MOB_DATA row, and its name from the MOB_NAME row whose ID is 50200000
			// plus the mob's n_ID.
			int MonsterID = ConstDataUtil.GetIVariable(368);
			MOB_DATA mobdata = ConstDataReader.Instance.GetRowByFullID<MOB_DATA>(MonsterID);
			int TableID = 50200000 + mobdata.n_ID;
			MOB_NAME mobName = ConstDataUtil.GetRowData<MOB_NAME>(TableID);
			
			GVGRivalMemberData GVGrivalData = new GVGRivalMemberData();
			GVGrivalData.m_Identify = 0; 
			// Result 1 is the value OnClickRival accepts, so the filler entry can be chosen like a
			// real rival.
			GVGrivalData.m_RivalResult = 1;
			
			AdventurerInfo playInfo = new AdventurerInfo();
			playInfo.m_nPlayerLevel = mobdata.n_LEVEL;
			playInfo.m_sPlayerName = mobName.s_NAME;
			playInfo.m_leaderCardInfo.m_iEXP = 9999;
			playInfo.m_leaderCardInfo.m_iRare = 3;
			playInfo.m_leaderCardInfo.m_iCardID = MonsterID;
			GVGrivalData.PlayerInfo = playInfo;
			guildRivalMemberList.Add(GVGrivalData);
		}

		foreach (GVGRivalMemberData GVGrivalMemberInfo in guildRivalMemberList)
		{
			GameObject messageItem = NGUITools.AddChild(guildRivalListGrid, listViewItemPrefab);
			GuildWarRivalListItem rivalListInfoItemDate = messageItem.GetComponent<GuildWarRivalListItem>();
			// A row whose prefab lacks GuildWarRivalListItem, or whose data is null, is still
			// added to the grid but is neither filled nor tracked.
			if (rivalListInfoItemDate != null && GVGrivalMemberInfo != null)
			{
				rivalListInfoItemDate.SetData(GVGrivalMemberInfo);
				GvGItemList.Add(rivalListInfoItemDate);
			}
		}
		// repositionNow makes the UIGrid lay out the new children.
		guildRivalListGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnClickRival(object data)
	{
		// Only entries with m_RivalResult 1 are accepted. Any other click, or null data, leaves
		// the previous choice and the fight button unchanged.
		if (data != null && (data as GVGRivalMemberData).m_RivalResult == 1)
		{
			ModuleBase<GuildWarModule>.Instance.CurrentChooseGVGRivalMember = data as GVGRivalMemberData;
			ChangeSelectColor();
			if (ModuleBase<GuildWarModule>.Instance.CurrentChooseGVGRivalMember !=null)
			{
				m_pageController.bottomGoFight.isEnabled = true;
			}
		}
	}

	private void ChangeSelectColor()
	{
		foreach(GuildWarRivalListItem item in GvGItemList)
		{
			// The row whose Data equals the chosen member gets the selected colour; every other
			// row goes back to its state colour.
			if (ModuleBase<GuildWarModule>.Instance.CurrentChooseGVGRivalMember.Equals(item.Data))
			{
				item.ChangeColor(true);
			}
			else
			{
				item.StateChangeColor();
			}
		}
	}
}
