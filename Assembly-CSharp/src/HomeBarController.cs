/*
 * Runs the top bar with home, settings and return buttons. Update polls the UIManager's current
 * page every frame, showing the settings button only on the main page and the return button
 * everywhere else. The click handlers choose where to navigate based on the current page, with
 * special paths for card, PVP, guild and guild war pages. Each handler ignores clicks while the
 * base view reports it is transiting.
 */
using UnityEngine;

public class HomeBarController : UIView {

	/// <summary>
	/// 返回首頁
	/// </summary>
	public GameObject HomeBtn;

	/// <summary>
	/// 設定
	/// </summary>
	public GameObject SettingBtn;

	public DNMButton ReturnBtn;

	#region UIView

	/// <summary>
	/// Outside callers always see false. The handlers below read base.IsTransiting instead, so this
	/// override does not change their guard.
	/// </summary>
	public override bool IsTransiting {
		get {
			return false;
		}
	}

	protected override void Awake() {
		UIEventListener.Get(HomeBtn).onClick += HomeBtnClickHandler;
		UIEventListener.Get(SettingBtn).onClick += SettingBtnClickHandler;
		UIEventListener.Get(ReturnBtn.gameObject).onClick += ReturnBtnClickHandler;
		ReturnBtn.clickSoundName = "SHARE_SOUND_02";

		base.Awake();
	}

	/// <summary>
	/// 外部模擬點擊返回按鈕
	/// </summary>
	public void CallReturnBtnClick()
	{
		// Passes null as the clicked object; the handler never reads it.
		ReturnBtnClickHandler(null);
	}

	void Update() {
		switch (Singleton<UIManager>.Instance.CurrentPage) {
		//顯示主畫面設定按鈕，隱藏返回鈕
		case UIName.Main:
			NGUITools.SetActive(SettingBtn.gameObject, true);
			NGUITools.SetActive(ReturnBtn.gameObject, false);
			break;

		//一般畫面都是顯示返回鈕，不顯示設定按鈕
		default:
			NGUITools.SetActive(SettingBtn.gameObject, false);
			NGUITools.SetActive(ReturnBtn.gameObject, true);
			break;
		}
	}

	#endregion

	#region 系統設定

	/// <summary>
	/// 系統設定
	/// </summary>
	/// <param name="go"></param>
	private void SettingBtnClickHandler(GameObject go) {
		if (base.IsTransiting) {
			return;
		}

		Singleton<UIManager>.Instance.OpenNewPage(UIName.SystemOption);
	}


	#endregion

	#region 主畫面

	/// <summary>
	/// 回主畫面
	/// </summary>
	private void HomeBtnClickHandler(GameObject go) {
		if (base.IsTransiting) {
			return;
		}

		// Guild war subpages remove GuildWar from history before going home. On
		// GuildWarViewBattleRegion the home button does nothing.
		switch (Singleton<UIManager>.Instance.CurrentPage) 
		{
		case UIName.GuildWarViewMain:
		case UIName.GuildWarViewJoinBattle:
		case UIName.GuildWarViewOpponentList:
		case UIName.GuildWarViewRankList:
		case UIName.GuildWarViewRewardRank:
		case UIName.GuildWarViewRewardDaily:
		case UIName.GuildWarViewBattleParty:
			Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
			Singleton<UIManager>.Instance.OpenHomePage ();
			break;
		case UIName.GuildWarViewBattleRegion:
			break;
		default:
			Singleton<UIManager>.Instance.OpenHomePage ();
			break;
		}
	}


	#endregion

	#region 前一關卡

	/// <summary>
	/// 回上一頁
	/// </summary>
	private void ReturnBtnClickHandler(GameObject go) {
		if (base.IsTransiting) {
			return;
		}

		switch (Singleton<UIManager>.Instance.CurrentPage) 
		{
		case UIName.CardFusion:
				// Card fusion and evolve return to the card list in the matching mode and restore
				// its earlier scroll position.
				Singleton<UIManager>.Instance.OpenPrevPage(new CardPanelOption 
				{ 
					Type = CardListType.Fusion, 
					moveToTargetPosition = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition(UIName.CardList)
				});
			break;

		case UIName.CardEvolve:
				Singleton<UIManager>.Instance.OpenPrevPage(new CardPanelOption 
				{ 
					Type = CardListType.Evolve, 
					moveToTargetPosition = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition(UIName.CardList)
				});
			break;

		// The scene list always goes back to the map, and the PVP main page always goes to the
		// main page, instead of following history.
		case UIName.SceneList:
			Singleton<UIManager>.Instance.OpenNewPage(UIName.Map);
			break;

		case UIName.PVP_RankingList:
		case UIName.PVP_DailyRewardList:
		case UIName.PVP_GradeRewardList:
		case UIName.PVP_RivalList:
		case UIName.PVP_RankRewardList:
			Singleton<UIManager>.Instance.OpenPrevPageSpec(UIName.PVP_MainPage);
			break;

		case UIName.PVP_MainPage:
			Singleton<UIManager>.Instance.OpenNewPage(UIName.Main);
			break;
		
			
		case UIName.GuildHall:
			Singleton<UIManager>.Instance.OpenNewPage(UIName.Territory);
			break;
			
		case UIName.GuildTalent:
			Singleton<UIManager>.Instance.OpenPrevPageSpec(UIName.GuildHall);
			break;

		case UIName.GuildPet:
			Singleton<UIManager>.Instance.OpenPrevPageSpec(UIName.GuildHall);
			break;

		case UIName.GuildWarViewMain:
			Singleton<UIManager>.Instance.RemoveToHistory (UIName.GuildWar);
			Singleton<UIManager>.Instance.OpenPrevPageSpec(UIName.GuildHall);
			break;
		case UIName.GuildWarViewJoinBattle:
		case UIName.GuildWarViewRankList:
		case UIName.GuildWarViewRewardRank:
		case UIName.GuildWarViewRewardDaily:
		case UIName.GuildWarViewBattleParty:
			// Guild war subpages other than the main one go back to the guild war main view
			// through the guild war page controller, not the history stack.
			ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow (UIName.GuildWarViewMain);
			break;

		default:
			// If the previous history page is GuildWar, that page is shown through the guild war
			// page controller. Any other page steps back through history.
			if (Singleton<UIManager>.Instance.PrevHistoryPage == UIName.GuildWar) {
				ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow (UIName.GuildWar);
			} else {
				Singleton<UIManager>.Instance.OpenPrevPage ();
			}
		break;
		}
	}

	#endregion
}
