/*
 * Main guild war view for the right panel, showing the season time, the guild's total score and
 * the round list. On show it may first open the left button list. It then registers itself with
 * the page controller as the main, current and active view, and subscribes UpdateSeasonTime to the
 * module's battle time update event. UpdateUIView is public and fills all three parts from
 * GuildWarModule.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewMainController : UIViewContainer
{
	private GuildWarPageController m_pageController;

	public UILabel labelSeasonTime;
	public UILabel labelTotalSorce;
	public GuildWarRoundItemSelector roundItemSelector;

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
			// The button list is opened only when the page has no current view yet or is coming
			// from the battle party view; in other cases it is left as it is.
			if (m_pageController.currentUIName == UIName.None || m_pageController.currentUIName == UIName.GuildWarViewBattleParty)
			{
				Singleton<UIManager>.Instance.Open(UIName.GuildWarViewButtonList);
			}
			transform.parent = m_pageController.rightPanel.transform;
			transform.Translate(Vector3.zero);
			// Stored as mainController so the page controller can reach this view directly later.
			m_pageController.mainController = this;
			m_pageController.currentView = this;
			m_pageController.currentUIName = UIName.GuildWarViewMain;
			m_pageController.activeUIControl = UIName.GuildWarViewMain;
		}

		// Remove-then-add keeps a single subscription; only the season label follows the event,
		// not the score or round list.
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateSeasonTime;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateSeasonTime;
		UpdateUIView();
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
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateSeasonTime;
		// Clearing the data provider on hide drops the round rows until the next show sets the
		// list again.
		roundItemSelector.DataProvider = null;
	}
	
	public void UpdateUIView()
	{
		roundItemSelector.DataProvider = ModuleBase<GuildWarModule>.Instance.listRoundItem;
		labelSeasonTime.text = ModuleBase<GuildWarModule>.Instance.seasonTimeText;
		// The score is read from myGuildRankItem without a null check and is shown as its plain
		// integer string.
		labelTotalSorce.text = ModuleBase<GuildWarModule>.Instance.myGuildRankItem.score.ToString();
	}

	public void UpdateSeasonTime()
	{
		labelSeasonTime.text = ModuleBase<GuildWarModule>.Instance.seasonTimeText;
	}
}
