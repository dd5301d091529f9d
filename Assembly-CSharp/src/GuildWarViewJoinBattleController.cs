/*
 * Shows the details of the current guild war round in the page's right panel. On show it registers
 * itself with the page controller as the current and active view, then fills the round renderer
 * from the module's currentRoundItem. The empty-message label is shown when there is nothing to
 * list. Hiding clears the page's active view name and then empties the renderer.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewJoinBattleController : UIViewContainer
{
	private GuildWarPageController m_pageController;

	public GuildWarRoundItemRenderner roundItemDetail;
	public UILabel labelNoMessage;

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
			m_pageController.currentUIName = UIName.GuildWarViewJoinBattle;
			m_pageController.activeUIControl = UIName.GuildWarViewJoinBattle;
		}

		UpdateUIView();
	}
	
	protected override void OnShowLater()
	{
	}
	
	protected override void OnHide()
	{
		// Uses m_pageController without a check; it is only assigned in OnShow when the module has
		// a page controller.
		m_pageController.activeUIControl = UIName.None;
	}

	protected override void OnHideLater()
	{
		roundItemDetail.RefreshByData(null);
	}

	private void UpdateUIView()
	{
		// RefreshByData is given the round item even when it is null, matching the null passed in
		// OnHideLater.
		roundItemDetail.RefreshByData(ModuleBase<GuildWarModule>.Instance.currentRoundItem);
		// The empty label is shown in three cases: there is no round item, its message list is
		// null, or the list has zero entries.
		if (ModuleBase<GuildWarModule>.Instance.currentRoundItem == null
			|| ModuleBase<GuildWarModule>.Instance.currentRoundItem.listMsg == null
			|| ModuleBase<GuildWarModule>.Instance.currentRoundItem.listMsg.Count == 0)
		{
			labelNoMessage.gameObject.SetActive(true);
		}
		else
		{
			labelNoMessage.gameObject.SetActive(false);
		}
	}
}
