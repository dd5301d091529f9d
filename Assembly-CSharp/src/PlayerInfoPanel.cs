/*
 * Shows the player's name, level, experience, action points, currencies and challenge points. They
 * are refreshed on show and on each player-data or PVP-data change event. UpdateAP works out
 * recovered action points from elapsed server time and writes them back into the player data, then
 * reschedules itself each second until full. A coroutine redraws the challenge points every
 * second. Achievement notices are pulled from the achievement module one at a time: fade in, hold
 * two seconds, fade out, then Close clears IsFading and pulls the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoPanel : UIView
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UISlider expSlider;
	public UISlider apSlider;
	public DNMText apUpdateTimeLabel;
	public DNMText nowApLabel;
	public DNMText nowExpLabel;
	public UILabel goldLabel;
	public UILabel diamondLabel;
	public UILabel friendPointLabel;
	public UILabel challengePointLabel;
	public GameObject diamondGroup;

	/// <summary>
	/// Interval per recovered action point, in the units of ServerTime.UnixTimeStamp; read once in
	/// Awake and used as the divisor in UpdateAP.
	/// </summary>
	private int mTimeForAPRestoration;
	/// <summary>
	/// Timestamp when the next action point is due; set and read only inside UpdateAP.
	/// </summary>
	private int mTimeForNextUpdate;

	[SerializeField]
	private UILabel mRecoverTimerLabel;
	

	public GameObject objNoticeItem;
	public UILabel NoticeAchievementText;

	/// <summary>
	/// Set from ShowAchievementNotify until Close; while set, AchievementNotify leaves pending IDs
	/// with the module instead of consuming them.
	/// </summary>
	private bool IsFading;

	//------< UIView interface>------------------------
    public override bool IsTransiting { get { return false; } }

	protected override void OnReset()
	{
	}

	protected override void Awake()
	{
		// 讀取AP自動回復時間
		mTimeForAPRestoration = ConstDataUtil.GetIVariable ("AP_RESTORATION");

		UIEventListener.Get (diamondGroup).onClick = this.DiamondClickHandler;
	
		NGUITools.SetActive (objNoticeItem.gameObject , false);
 		base.Awake();

		UIEventListener.Get (objNoticeItem).onClick += OnClick;
	}

	protected override void OnShowLater ()
	{
		// 延遲更新。飛在上層。
		ModuleBase<AchievementModule>.Instance.UpdateAchievementNotify ();
		AchievementNotify ();
	}

	protected override void OnShow(object info)
	{
		// Removing the handlers before adding them keeps repeated OnShow calls from subscribing
		// twice; removing a delegate that is not subscribed has no effect on a C# event.
		ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= UpdatePlayerInfoUI;
		ModuleBase<PlayerDataModule>.Instance.OnPVPDataChanged -= UpdatePlayerInfoUI;

		UpdatePlayerInfoUI ();
		
		ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged += UpdatePlayerInfoUI;
		ModuleBase<PlayerDataModule>.Instance.OnPVPDataChanged += UpdatePlayerInfoUI;
		// 向成就模塊註冊
		ModuleBase<AchievementModule>.Instance.AchievementNotify = AchievementNotify;
	}

	private void AchievementNotify()
	{
		if (IsFading)
		{
			// 顯示有飛動作進行中。忽略新進來的飛。
			return;
		}
		// 顯示有成就完成。
		List<int> notifyIDs = ModuleBase<AchievementModule>.Instance.GetAchievementNotify;
		
		if (notifyIDs != null && notifyIDs.Count > 0)
		{
			Debug.Log("剩餘" + notifyIDs.Count + "待推");
			// Only the first pending ID is shown and removed; the rest wait until Close calls
			// AchievementNotify again.
			ShowAchievementNotify(notifyIDs[0]);
			ModuleBase<AchievementModule>.Instance.RemoveNotifyAchievement( notifyIDs[0]);
		}
	}

	private void OnClick(GameObject go)
	{
		// From the guild war sub-pages, GuildWar is passed to RemoveToHistory before Achievement
		// opens; from GuildWar itself or any other page, Achievement opens directly.
		switch (Singleton<UIManager>.Instance.CurrentPage) 
		{
		case UIName.GuildWar:
			break;
		case UIName.GuildWarViewMain:
		case UIName.GuildWarViewJoinBattle:
		case UIName.GuildWarViewOpponentList:
		case UIName.GuildWarViewRankList:
		case UIName.GuildWarViewRewardRank:
		case UIName.GuildWarViewRewardDaily:
		case UIName.GuildWarViewBattleParty:
			Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
			break;
		default:
			break;
		}
		Singleton<UIManager>.Instance.OpenNextPage(UIName.Achievement, null);
	}

	private void ShowAchievementNotify(int achievementID)
	{
		IsFading = true;
		Debug.Log("ShowAchievementNotify" + achievementID);
		NGUITools.SetActive (objNoticeItem.gameObject, true);
		NoticeAchievementText.text = ModuleBase<AchievementModule>.Instance.GetAchievementText(achievementID);

		DNMTools.PlaySound("U_MAIN_049_FX_01");
		
		// Fades the notice from alpha 0 to 1 over 0.6 s; EventDelegate.Set replaces any earlier
		// finish callback, so only HigeAchievementNotify follows.
		TweenAlpha tween  = TweenAlpha.Begin(objNoticeItem.gameObject, 0.6f, 1);
		tween.delay = 0;
		tween.from = 0;
		tween.RemoveOnFinished();
		EventDelegate.Set(tween.onFinished, HigeAchievementNotify);

	}

	private void HigeAchievementNotify()
	{
		Debug.Log("HigeAchievementNotify");
		TweenAlpha tween  = TweenAlpha.Begin(objNoticeItem.gameObject, 0.6f, 0.01f);
		// Keeps the notice fully visible for 2 s, then fades it to 0.01 over 0.6 s before Close
		// hides it.
		tween.delay = 2f;
		tween.from = 1;
		tween.RemoveOnFinished();
		EventDelegate.Set(tween.onFinished, Close);
	}

	private void Close()
	{
		IsFading = false;
		Debug.Log("Close");
		NGUITools.SetActive(objNoticeItem.gameObject, false);

		// Chaining back here drains the module's pending list one notice per fade cycle.
		AchievementNotify();
	}

	
	protected override void OnHideLater()
	{
	}

	protected override void OnHide()
	{
		ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= UpdatePlayerInfoUI;
		ModuleBase<PlayerDataModule>.Instance.OnPVPDataChanged -= UpdatePlayerInfoUI;
		// 向成就模塊重置註冊
		ModuleBase<AchievementModule>.Instance.AchievementNotify = null;
	}

	private void OnDestroy()
	{
		// 如果遊戲結束則不用移除消息（偵錯器真的會移除 * //\\ *）
		if (GameSystem.isApplicationQuit)
			return;

		ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= UpdatePlayerInfoUI;
		ModuleBase<PlayerDataModule>.Instance.OnPVPDataChanged -= UpdatePlayerInfoUI;
	}

	private void UpdatePlayerInfoUI()
	{
		// 基本資料
		nameLabel.text = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Name;
		// LEVEL
		int nowLevel = ModuleBase<PlayerDataModule>.Instance.Level;
		int nextLevel = nowLevel + 1;
		// Clamping means a player at MAX_LEVEL reads the MAX_LEVEL row rather than a level above
		// it.
		nextLevel = Math.Min(nextLevel, ConstDataUtil.MAX_LEVEL);
		LEVEL_DATA levelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(nextLevel, 4));
		// 經驗值
		int nowExp = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp;
		int nextTotalExp = levelData.n_TOTALEXP;
		int levelMaxExp = levelData.n_EXP;
		int actLimit = levelData.n_MAX_ACT;

		nowExpLabel.UpdateText(nowExp, nextTotalExp);
		// 等級
		levelLabel.text = nowLevel.ToString();
		// 經驗值
		expSlider.value = (float)(levelMaxExp - (nextTotalExp - nowExp)) / (float)levelMaxExp;

		// 體力值
		apSlider.value = (float)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint / (float)actLimit ;
		// 金幣
		goldLabel.text = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold.ToString();
		// 鑽石
		diamondLabel.text = ModuleBase<PlayerDataModule>.Instance.TotalDiamond.ToString();
		// 友情值
		friendPointLabel.text = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FriendPoint.ToString();
		// 挑戰值
		challengePointLabel.text = ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData.challengePoint.ToString();

		// 回復挑戰值計時
		mRecoverTimerLabel.text = string.Empty;
		// AP 回復刷新
		UpdateAP();
		// 啟動挑戰值刷新程序
		StartCoroutine(UpdateCP());
	}

	//當應用失去和取得焦點
	private void  OnApplicationPause (bool isPause)
	{
		// On resume, the action points are recomputed at once, because server time kept running
		// while the app was paused.
		if (!isPause) {
			StopCoroutine ("UpdateCP");
			StartCoroutine (UpdateCP());
			this.UpdateAP ();
		}
		
	}

	private void UpdateRecoverTimerLabel()
	{
		// 如果挑戰值已滿，則按鈕不可用
		if( ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData.challengePoint >= ConstDataUtil.GetIVariable("PVP_NUMBER") )
		{
			mRecoverTimerLabel.text = string.Empty;
			return ;
		}

		int updateTime = ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData.challengeUpdateTime;
		int recoverSpan = updateTime + ConstDataUtil.GetIVariable("PVP_POINTRESTORE");
		DateTime nextRecoverTime = new DateTime(ServerTime.StandardTime.Ticks + recoverSpan * TimeSpan.TicksPerSecond);

		TimeSpan ts = nextRecoverTime.Subtract(ServerTime.Date);
		this.mRecoverTimerLabel.text =  ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
	}

	/// <summary>
	/// Redraws the challenge points once a second for as long as the coroutine runs.
	/// </summary>
	private IEnumerator UpdateCP()
	{
		while(true)
		{
			challengePointLabel.text = ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData.challengePoint.ToString();
			yield return new WaitForSeconds(1);
		}
	}
	
	
	private void OnEnable ()
	{
		UpdateAP();
	}

	
	void OnDisable()
	{
		// Cancels the pending UpdateAP tick so it does not run while disabled; OnEnable starts the
		// chain again.
		CancelInvoke();
	}
	
	
	//更新AP
	private void UpdateAP()
	{
		// Dropping any pending tick first keeps a single Invoke chain running, however often
		// UpdateAP is called.
		CancelInvoke();
		
		// The level here is derived from experience through ConstDataUtil, not read from
		// PlayerDataModule.Level.
		int playerLevel = ConstDataUtil.GetPlayerLevel (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp,1);
		short fullActionPoint = (short)ConstDataUtil.GetPlayerMaxAP(playerLevel);

		if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint  >= fullActionPoint)
		{
			// AP 值已回滿
			NGUITools.SetActive(apUpdateTimeLabel.CachedGameObject, false);
			apSlider.value = 1;
		}
		else
		{			
			int elapsedUnixTime = ServerTime.UnixTimeStamp - ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionUpdateTime;
			// Example: interval 300, ActionUpdateTime 1000, now 1750 gives elapsed 750 and count
			// 2; the count is capped by GetIVariable(259).
			int elapsedCount = elapsedUnixTime / mTimeForAPRestoration;
			// 如計算出的回復量過多則最多回滿
			if(elapsedCount >= ConstDataUtil.GetIVariable(259) )
				elapsedCount = ConstDataUtil.GetIVariable(259);
			// Advancing by whole intervals only keeps the partial progress: in the example the
			// update time becomes 1600, so the leftover 150 still counts toward the next point.
			ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionUpdateTime += elapsedCount * mTimeForAPRestoration;
			ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint += (short)elapsedCount;
			
			if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint >= fullActionPoint)
			{
				// AP 值已回滿
				NGUITools.SetActive(apUpdateTimeLabel.CachedGameObject, false);
				// Recovery may overshoot, so the value is clamped back to the maximum.
				ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint = (short)fullActionPoint;
				apSlider.value = 1;
			}
			else
			{
				NGUITools.SetActive(apUpdateTimeLabel.CachedGameObject, true);
				apSlider.value = (float)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint / (float)fullActionPoint;
				
				// In the example the next point is due at 1900; with now 1750 the label shows
				// 02:30, and a negative remainder is shown as 00:00.
				mTimeForNextUpdate = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionUpdateTime + mTimeForAPRestoration;
				// 體力回復剩餘時間
				int remainTime = mTimeForNextUpdate - ServerTime.UnixTimeStamp;
				if (remainTime < 0) remainTime = 0;
				TimeSpan timeSpan = new TimeSpan(0, 0, remainTime);
				apUpdateTimeLabel.UpdateText(string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds));
				// Reschedules only while below full; the full branches end the chain.
				Invoke("UpdateAP", 1);
			}
		}	
		nowApLabel.UpdateText( ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint, fullActionPoint);
	}
	
	
	void DiamondClickHandler(GameObject go)
	{
		// The diamond group opens the AgeRequirement view as a popup.
		Singleton<UIManager>.Instance.Popup(UIName.AgeRequirement, null, true, false, false);
	}
}
