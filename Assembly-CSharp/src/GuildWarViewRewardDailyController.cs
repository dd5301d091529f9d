/*
 * Shows the daily guild war rewards in the right panel. On show it registers with the page
 * controller as the current and active view, then binds the reward selector to the module's
 * listRewardDailyItem. Hiding only clears the page's active view name. The data provider is not
 * cleared, so the list keeps its last data until the next show sets it again.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewRewardDailyController : UIViewContainer
{
	private GuildWarPageController m_pageController;
	public GuildWarRewardItemSelector rewardDailyView;
	
	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1301);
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
			m_pageController.currentUIName = UIName.GuildWarViewRewardDaily;
			m_pageController.activeUIControl = UIName.GuildWarViewRewardDaily;
		}

		UpdateUIView();
	}
	
	protected override void OnShowLater()
	{
	}
	
	protected override void OnHide()
	{
		// Relies on OnShow having assigned m_pageController; it is not checked for null here.
		m_pageController.activeUIControl = UIName.None;
	}
	
	protected override void OnHideLater()
	{

	}

	private void UpdateUIView()
	{
		// The whole reward list is replaced on each show; no per-item refresh happens here.
		rewardDailyView.DataProvider = ModuleBase<GuildWarModule>.Instance.listRewardDailyItem;
	}
}
