/*
 * Runs the left-hand button column of the guild war page: the battle time title and countdown, two
 * notification marks and four navigation buttons. On show it docks itself under the page
 * controller's left panel. It subscribes to the module's battle time update and tick events and to
 * the player data GVG change event, and refreshes once immediately. Each button asks the page
 * controller to load data and then show the matching right-panel view. Hiding removes every
 * subscription.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewButtonListController : UIViewContainer
{
	public UILabel labelBattleTimeTitle;
	public UILabel labelBattleTimeCounter;

	public UIButton leftPanelJoinBattleBtn;
	public UIButton leftPanelRankListBtn;
	public UIButton leftPanelRewardDailyBtn;
	public UIButton leftPanelBattlePartyBtn;

	public NotifyMark notifyMarkJoinBattle;
	public NotifyMark notifyMarkRewardDaily;

	/// <summary>
	/// Assigned in OnShow when the module has a page controller; all four click handlers go through
	/// it.
	/// </summary>
	private GuildWarPageController m_pageController;

	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1007);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(leftPanelJoinBattleBtn.gameObject).onClick += OnLeftPanelJoinBattleClick;
		UIEventListener.Get(leftPanelRankListBtn.gameObject).onClick += OnLeftPanelRankListClick;
		UIEventListener.Get(leftPanelRewardDailyBtn.gameObject).onClick += OnLeftPanelRewardDailyClick;
		UIEventListener.Get(leftPanelBattlePartyBtn.gameObject).onClick += OnLeftPanelBattlePartyClick;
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
			transform.parent = m_pageController.leftPanel.transform;
			transform.Translate(Vector3.zero);
		}

		// Removing before adding keeps exactly one subscription per event even if OnShow runs
		// twice without a hide in between. Both the update and the tick event drive the same label
		// refresh.
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateUIView;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateUIView;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateUIView;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick += UpdateUIView;
		// Called after the handlers are attached, so any event it raises already reaches
		// UpdateUIView.
		ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();

		ModuleBase<PlayerDataModule>.Instance.OnGVGDataChanged -= UpdateNotifyCount;
		ModuleBase<PlayerDataModule>.Instance.OnGVGDataChanged += UpdateNotifyCount;
		// Refreshed once directly, because OnGVGDataChanged may not fire while the view is open.
		UpdateNotifyCount();
	}
	
	protected override void OnShowLater()
	{
	}

	protected override void OnHideLater()
	{
		ModuleBase<PlayerDataModule>.Instance.OnGVGDataChanged -= UpdateNotifyCount;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateUIView;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateUIView;
		// Cleared on hide together with the unsubscriptions.
		ModuleBase<GuildWarModule>.Instance.updateBattleTimeSpan = false;
	}

	private void OnLeftPanelJoinBattleClick(GameObject a_gameObject)
	{		
		m_pageController.LoadingDataBeforeShow(UIName.GuildWarViewJoinBattle);
	}
	
	private void OnLeftPanelRankListClick(GameObject a_gameObject)
	{
		m_pageController.LoadingDataBeforeShow(UIName.GuildWarViewRankList);
	}

	private void OnLeftPanelRewardDailyClick(GameObject a_gameObject)
	{
		m_pageController.LoadingDataBeforeShow(UIName.GuildWarViewRewardDaily); 
	}

	private void OnLeftPanelBattlePartyClick(GameObject a_gameObject)
	{
		// Returns early when the battle party view is current, so it is not reloaded; it also
		// opens with a_nextIsUsePrev false.
		if (m_pageController.currentUIName == UIName.GuildWarViewBattleParty)
		{
			return;
		}
		m_pageController.LoadingDataBeforeShow(UIName.GuildWarViewBattleParty, false);
	}

	private void UpdateUIView()
	{
		// Both labels are copied as ready-made text from the module; no formatting happens here.
		labelBattleTimeTitle.text = ModuleBase<GuildWarModule>.Instance.battleTimeTitleText;
		labelBattleTimeCounter.text = ModuleBase<GuildWarModule>.Instance.battleTimeSpanText;
		UpdateNotifyIsBattle();
	}
	
	private void UpdateNotifyIsBattle()
	{
		// During a battle round the join mark is activated and shown with count 0; outside a round
		// it is stopped and then deactivated.
		if (ModuleBase<GuildWarModule>.Instance.isInBattleRound)
		{
			NGUITools.SetActive(notifyMarkJoinBattle.gameObject, true);
			notifyMarkJoinBattle.Show(0);
		}
		else
		{
			notifyMarkJoinBattle.Stop();
			NGUITools.SetActive(notifyMarkJoinBattle.gameObject, false);
		}
	}

	private void UpdateNotifyCount()
	{
		// The count comes from GuildWarModule, although this method is triggered by
		// PlayerDataModule's change event. A count of 2 activates the mark showing 2; a count of 0
		// stops and hides it.
		int count = ModuleBase<GuildWarModule>.Instance.rewardDailyAvailable;
		if (count != 0)
		{
			NGUITools.SetActive(notifyMarkRewardDaily.gameObject, true);
			notifyMarkRewardDaily.Show(count);
		}
		else
		{
			notifyMarkRewardDaily.Stop();
			NGUITools.SetActive(notifyMarkRewardDaily.gameObject, false);
		}
	}
}
