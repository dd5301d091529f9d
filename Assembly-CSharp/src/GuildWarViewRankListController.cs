/*
 * Shows the guild war ranking in the right panel. On show it registers with the page controller as
 * the current and active view. It then feeds the rank selector with the module's listRankItem and
 * the own-guild renderer with myGuildRankItem. Hiding clears the active view name, and the later
 * hide step empties both the list and the renderer so no old rows remain until the next show.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewRankListController : UIViewContainer
{
	private GuildWarPageController m_pageController;
	public GuildWarRankItemSelector rankView;
	public GuildWarRankItemRenderner myRankDetail;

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
			m_pageController.currentUIName = UIName.GuildWarViewRankList;
			m_pageController.activeUIControl = UIName.GuildWarViewRankList;
		}

		UpdateUIView();
	}
	
	protected override void OnShowLater()
	{
	}
	
	protected override void OnHide()
	{
		// m_pageController is only set in OnShow when the module has a page controller; it is used
		// here unchecked.
		m_pageController.activeUIControl = UIName.None;
	}

	protected override void OnHideLater()
	{
		rankView.DataProvider = null;
		myRankDetail.RefreshByData(null);
	}

	private void UpdateUIView()
	{
		rankView.DataProvider = ModuleBase<GuildWarModule>.Instance.listRankItem;
		// The own-guild row is drawn separately from the list, from the same myGuildRankItem whose
		// score the main view shows.
		myRankDetail.RefreshByData(ModuleBase<GuildWarModule>.Instance.myGuildRankItem);
	}
}
