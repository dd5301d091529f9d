/*
 * Drives one lobby feature button chosen by btnEnum. It greys the icon and shows an unlock message
 * until the feature's condition is met, and it opens the feature's page on click. GetRequiredMes
 * is the single unlock test: it returns null when the feature is unlocked, or the text to display
 * otherwise. CheckLevelAndSetEnable applies that test on enable and whenever a subscribed event
 * fires. OnEnable and OnDisable add and remove the same events per button type, so the two
 * switches must stay in step.
 */
using UnityEngine;

public class LobbyMenuButton : MonoBehaviour {
	/// <summary>
	/// Values are set explicitly from 1. Any value without a case in the switches below logs an
	/// error and is treated as unlocked.
	/// </summary>
	public enum LobbyMenuButtonEnum
	{
		Battle = 1,

		Pvp = 2,

		Event = 3,

		Survival = 4,

		AssistBattle = 5,

		TreasureHunt = 6,

		BranchLine = 7,


	}

	[SerializeField]
	LobbyMenuButtonEnum btnEnum;

	[SerializeField]
	UISprite iconSprite;

	/// <summary>
	/// The enabled tint is mid grey and the disabled tint darker grey, both at half alpha.
	/// </summary>
	static readonly Color EnableColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	static readonly Color DisableColor = new Color (0.25f, 0.25f, 0.25f, 0.5f);

	[SerializeField]
	UILabel levelLabel;
	[SerializeField]
	GameObject UnableGameObject;

	void OnEnable()
	{
		CheckLevelAndSetEnable ();

		switch (btnEnum) 
		{
		case LobbyMenuButtonEnum.Battle:
			break;
		
		// Level-gated buttons re-check when the player's level changes. Battle, Event and
		// BranchLine have no condition and subscribe to nothing.
		case LobbyMenuButtonEnum.Pvp:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent += PlayerLevelChangedEventHandler;
			break;
		
		case LobbyMenuButtonEnum.Event:
			break;

		case LobbyMenuButtonEnum.Survival:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent += PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.AssistBattle:
			// AssistBattle also depends on the assist battle list, so it re-checks whenever that
			// list changes.
			ModuleBase<AssistModule>.Instance.OnListChanged += CheckLevelAndSetEnable;
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent += PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.TreasureHunt:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent += PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.BranchLine:
			break;
		
		default:
			Debug.LogError("未知的功能按鈕：" + btnEnum.ToString());
			break;
		}
	}

	void OnDisable()
	{
		switch (btnEnum) 
		{
		case LobbyMenuButtonEnum.Battle:
			break;
		
		case LobbyMenuButtonEnum.Pvp:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent -= PlayerLevelChangedEventHandler;
			break;
		
		case LobbyMenuButtonEnum.Event:
			break;

		case LobbyMenuButtonEnum.Survival:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent -= PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.AssistBattle:
			ModuleBase<AssistModule>.Instance.OnListChanged -= CheckLevelAndSetEnable;
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent -= PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.TreasureHunt:
			ModuleBase<PlayerDataModule>.Instance.PlayerLevelChangedEvent -= PlayerLevelChangedEventHandler;
			break;

		case LobbyMenuButtonEnum.BranchLine:
			break;
		
		default:
			Debug.LogError("未知的功能按鈕：" + btnEnum.ToString());
			break;
		}
	}

	/// <summary>
	/// 玩家等級更新時
	/// </summary>
	/// <param name="lastLevel">玩家更新前等級</param>
	/// <param name="nowLevel">玩家更新後等級</param>
	void PlayerLevelChangedEventHandler(int lastLevel, int nowLevel)
	{
		CheckLevelAndSetEnable ();
	}

	/// <summary>
	/// 判斷等級是否滿足，不滿足則變灰色
	/// </summary>
	void CheckLevelAndSetEnable()
	{
		// A null result restores the enabled tint and hides the lock object. Any string applies
		// the disabled tint and shows that string in levelLabel.
		string result = GetRequiredMes (btnEnum);

		// null => 解除功能封鎖
		if (result == null) 
		{
			iconSprite.color = EnableColor;
			NGUITools.SetActive (UnableGameObject, false);
		}else {
			iconSprite.color = DisableColor;
			NGUITools.SetActive (UnableGameObject, true);
			levelLabel.text = result;
		}
	}

	/// <summary>
	/// 獲取解鎖條件。null則解鎖。
	/// </summary>
	/// <param name="btnEnum"></param>
	/// <returns></returns>
	public static string GetRequiredMes(LobbyMenuButtonEnum btnEnum)
	{
		// Each gated case derives the player level from experience and compares it with a required
		// level. When the player is short, it returns UI text 842 filled with the required level.
		// For example, required 10 with player level 8 returns that text with 10, while player
		// level 10 returns null.
		int requiredLevel = 0;
		int playerLevel = 0;
		
		switch (btnEnum) 
		{
		case LobbyMenuButtonEnum.Battle:
			return null;
			
		case LobbyMenuButtonEnum.Pvp:
			requiredLevel = ConstDataUtil.GetIVariable(158);
			playerLevel = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);
			if(playerLevel < requiredLevel)
			{
				return ConstDataUtil.GetUIText(842, requiredLevel);
			}
			return null;
			
		case LobbyMenuButtonEnum.Event:
			return null;

		case LobbyMenuButtonEnum.Survival:
			STAGE survival_Stage = ConstDataUtil.GetRowData<STAGE>(ConstDataTables.STAGE, 20001);
			// A missing STAGE row gives a required level of 0, so any player level of 0 or more
			// passes.
			requiredLevel = survival_Stage != null ? survival_Stage.n_LEVEL : 0;
			playerLevel = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);
			if(playerLevel < requiredLevel)
			{
				return ConstDataUtil.GetUIText(842, requiredLevel);
			}
			return null;

		case LobbyMenuButtonEnum.AssistBattle:
			requiredLevel = ConstDataUtil.GetIVariable("RAID_LV");
			playerLevel = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);
			if(playerLevel < requiredLevel)
			{
				return ConstDataUtil.GetUIText(842, requiredLevel);
			}
			// After the level check, AssistBattle also needs a non-empty assist battle list. A
			// null list and an empty list both return UI text 843.
			if(ModuleBase<AssistModule>.Instance.AssistBattleList == null
			   || ModuleBase<AssistModule>.Instance.AssistBattleList.Count <= 0)
			{
				return ConstDataUtil.GetUIText(843);
			}
			return null;

		case LobbyMenuButtonEnum.TreasureHunt:
			requiredLevel = ConstDataUtil.GetIVariable(247);
			playerLevel = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);
			if(playerLevel < requiredLevel)
			{
				return ConstDataUtil.GetUIText(842, requiredLevel);
			}
			return null;

		case LobbyMenuButtonEnum.BranchLine:
			return null;
			
		default:
			Debug.LogError("未知的功能按鈕：" + btnEnum.ToString());
			return null;
		}
	}


	void OnClick()
	{
		// NGUI sends OnClick on a click. Locked buttons ignore it because their lock text is
		// already on screen.
		if (GetRequiredMes (btnEnum) != null)
			return;

		OnLobbyBtnClick (btnEnum);
	}

	/// <summary>
	/// 功能按鈕點擊回應
	/// </summary>
	/// <param name="btnEnum">btn enum.</param>
	public static void OnLobbyBtnClick(LobbyMenuButtonEnum btnEnum)
	{
		// Static so it can be called without a button instance. It does not check GetRequiredMes
		// itself, so callers are responsible for gating locked features.
		switch (btnEnum)
		{
		case LobbyMenuButtonEnum.Battle:
			if (DNMTools.CheckCapacityFull(true))
				return;
			// Battle opens the scene list when the player's last location was a scene, and the
			// world map otherwise.
			if (ModuleBase<WorldModule>.Instance.LastPlayerLocation == LocationType.Scene)
			{
				Singleton<UIManager>.Instance.OpenNewPage(UIName.SceneList);
			}
			else 
			{
				Singleton<UIManager>.Instance.OpenNewPage(UIName.Map);
			}
			break;
			
		case LobbyMenuButtonEnum.Pvp:
			// The PVP page opens only inside the GetHasGuild callback, so nothing opens until that
			// call invokes it.
			ModuleBase<GuildModule>.Instance.GetHasGuild(()=>{
				Singleton<UIManager>.Instance.OpenNewPage(UIName.PVP_MainPage);
			});
			break;
			
		case LobbyMenuButtonEnum.Event:
			if (DNMTools.CheckCapacityFull(true))
				return;
			Singleton<UIManager>.Instance.OpenNewPage(UIName.Activity);
			break;

		case LobbyMenuButtonEnum.Survival:
			Singleton<UIManager>.Instance.OpenNewPage(UIName.SurvivalStage);
			break;

		case LobbyMenuButtonEnum.AssistBattle:
			// The list is checked again here because this static path can be reached without
			// GetRequiredMes. An empty or null list shows UI text 717 instead of opening the page.
			if(ModuleBase<AssistModule>.Instance.AssistBattleList == null
			   || ModuleBase<AssistModule>.Instance.AssistBattleList.Count <= 0)
			{
				DNMTools.ShowMessage( ConstDataUtil.GetUIText(717) );
				return;
			}
			Singleton<UIManager>.Instance.OpenNewPage(UIName.AssistBattle_Main);
			break;

		case LobbyMenuButtonEnum.TreasureHunt:
			if (DNMTools.CheckCapacityFull(false))
				return;
			Singleton<UIManager>.Instance.OpenNewPage(UIName.TreasureHunt);
			break;
		case LobbyMenuButtonEnum.BranchLine:
			Singleton<UIManager>.Instance.OpenNewPage(UIName.BranchList, true);
			break;
		default:
			Debug.LogError("未知的功能按鈕：" + btnEnum.ToString());
			break;
		}
	}
}
