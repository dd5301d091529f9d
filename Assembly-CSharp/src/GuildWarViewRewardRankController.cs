/*
 * Shows the rank rewards in the right panel. On show it registers with the page controller as the
 * current and active view, then binds the reward selector to the module's listRewardRankItem. Its
 * title uses the same text entry as the rank list view. Hiding only clears the page's active view
 * name, so the data provider keeps its list until the next show.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewRewardRankController : UIViewContainer
{
	private GuildWarPageController m_pageController;
	public GuildWarRewardItemSelector rewardRankView;

	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1290);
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
			m_pageController.currentUIName = UIName.GuildWarViewRewardRank;
			m_pageController.activeUIControl = UIName.GuildWarViewRewardRank;
		}
		
		UpdateUIView();
	}
	
	protected override void OnHide()
	{
		// m_pageController is assigned only in OnShow when the module has a page controller, and
		// is used here unchecked.
		m_pageController.activeUIControl = UIName.None;
	}

	private void UpdateUIView()
	{
		// Replaces the selector's whole data source with the module's rank reward list on every
		// show.
		rewardRankView.DataProvider = ModuleBase<GuildWarModule>.Instance.listRewardRankItem;
	}
}
