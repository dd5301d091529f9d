/*
 * Drives the guild pet screen: browsing the guild's pets, unlocking one, picking the pet the
 * player follows, and feeding it up to three medicine items for experience. On show, it builds one
 * locked, zero-experience record per pet table row, then overlays the server's records and
 * upgrades rarity from experience. Feeding sends the chosen materials to GuildPetModule and waits
 * for its completion event. The response then runs a chain of effects, experience tweens, a rarity
 * check and an evolve effect. Screen taps step through that chain using the isShow flags and
 * finally hand any rewards to GetItemModule.
 */
using DivinaMProtocol;
using System.Collections.Generic;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;

/// <summary>
/// The per-pet lists are rebuilt on every show and share one index: item i pairs the i-th
/// placeholder record with the i-th base card. currentPetIndex must stay in range, which UpdateBtn
/// keeps by disabling the arrow buttons at either end.
/// </summary>
public class GuildPetController : UIViewContainer
{
	private const string UNLOCK_PARTICLE_NAME = "U_MAIN_056_FX_01";
	private const string ENHANCE_CLEAR_FEED_NAME = "U_MAIN_056_FX_06";
	private const string ENHANCE_GOOD_PARTICLE_NAME = "U_MAIN_056_FX_02";
	private const string ENHANCE_EXCELLENT_PARTICLE_NAME = "U_MAIN_056_FX_03";
	private const string ENHANCE_SUPER_PARTICLE_NAME = "U_MAIN_056_FX_04";
	private const string EVOLVE_SOUND = "U_MAIN_013_FX_01";       // 進化音效
	private const string evolveFxPrefabPath = "U_MAIN_056_FX_05";       // 進化effect路徑
	private const string SWITCH_PET_NAME = "BATTLE_RESULT_03";       // 切換神獸煙霧名稱
	/// <summary>
	/// Number of feed slots; the materialData, materialtweenNull and evolveEffects arrays are sized
	/// to match, and the feed effect prefab is searched for exactly this many children.
	/// </summary>
	private const int MAX_MATERIAL_AMOUNT = 3;
	private const float ConstantActorYAngle = 160f;

	private enum PET_ANIMATION: short
	{
		AWAIT = 0,
		ATTACK = 1
	}

	private enum PET_TALK: short
	{
		START = 0,
		EAT = 1
	}

	/// <summary>
	/// Pet table rows with null entries dropped; it is the source for both the placeholder records
	/// and the base cards, so all per-pet lists follow its order.
	/// </summary>
	private List<GUILD_PET> listGuildPetTable;
	private List<GuildPetData> myGuildPetData = new List<GuildPetData>();
	private List<BaseCard> listGuildPetsBaseCards;
	private List<GuildPetItem> listGuildPetItemList;
	/// <summary>
	/// Usually the element of listGuildPetItemList at currentPetIndex; most UI refreshes read its
	/// GuildPetData.m_Lock to decide what to show.
	/// </summary>
	private GuildPetItem currentPet;
	private int currentPetSkillID;
	private int currentPetSkillGroup;
	private int currentPetIndex;
	/// <summary>
	/// Used by UpdateBtn so the Prev and Next handlers never step outside listGuildPetItemList.
	/// </summary>
	private bool IsTop { get { return currentPetIndex == 0; } }
	private bool IsEnd { get { return currentPetIndex == listGuildPetItemList.Count - 1; } }

	public UIButton unlockPetBtn;
	public UIButton openPetSkillDecBtn;
	public UIButton closePetSkillDecBtn;
	public UIButton feedPetBtn;
	public UIButton autoFeedPetBtn;
	public UIButton screenBtn;
	public UIButton guildHallBtn;
	public UIButton guildTalentBtn;
	public UIButton guildWarBtn;
	public UIButton guildPetExplainBtn;
	public UILabel labelLock;
	public UILabel labelGuildPetsSpace;
	public UILabel labelLV;
	public UILabel labelExp;
	public UILabel labelName;
	public UILabel labelBuffName;
	public UILabel labelBuffDesc;
	public UILabel labelPetDialogue;
	public UILabel labelPetNeedMoney;
	public UILabel labelPetSpace;
	public GameObject objLV;
	public GameObject objPetSkillDec;
	public GameObject objShade;
	public GameObject objPetBool;
	public GameObject objParticleRoot;
	public GameObject objPetDialogue;
	public GameObject objRoot;
	public UISlider sliderPetExp;
	public UISlider sliderPetBool;
	public UIProgressBar expProgressBarAfterExp;
	public NotifyMark notifyMarkInBattleRound;
	public GameObject objSmoke;
	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1006);
		}
	}

	// 強化相關
	private long sourceCardUID;
	/// <summary>
	/// One-shot callback set by UpdateMaterialData before opening the item list page; OnShow
	/// invokes it with the returned selection and then clears it.
	/// </summary>
	private System.Action<BackpackItem[]> OnItemListPanelReturn;

	public CardStrengthenRenderer[] materialEquipment;
	public UILabel[] labelMaterialNum;
	/// <summary>
	/// Accumulated by UpdateGold, so ResetCostGold must zero it before each recount or old totals
	/// are added again.
	/// </summary>
	private int totalFeedCost = 0;
	public TweenEffect LvUpEffect;

	/// <summary>
	/// Slot i holds the material chosen for feed slot i, or null when empty; several loops stop at
	/// the first null, so slots are filled from index 0 onward.
	/// </summary>
	private DivinaMProtocol.Common.TradeItemInfo[] materialData = new DivinaMProtocol.Common.TradeItemInfo[3];
	private TweenNull[] materialtweenNull = new TweenNull[3];
	private TweenEffect[] evolveEffects = new TweenEffect[3];

	private int currentPetLV = 1;
	/// <summary>
	/// Level before the last feed; TweenExp raises it one step per full-bar tween until it reaches
	/// currentPetLV.
	/// </summary>
	private int pastPetLV = 1;
	private int totalExp = 0;
	private int neededExp = 0;
	private long nowExp = 0;
	private int guildPetLVMax { get { return ConstDataUtil.GetIVariable(361); } }

	/// <summary>
	/// Stage flags for the post-feed presentation: effect callbacks set them, OnScreemClick reads
	/// them to decide what a tap does, and ResetAllBool clears them after the reward step.
	/// </summary>
	protected bool isShowFeedResult = false;
	protected bool isShowPetLVUpResult = false;
	protected bool isShowPetRareUpResult = false;
	protected bool isShowPetDialogueResult = false;
	protected bool isShowRewardUI = false;
	protected bool isShowSelectResult = false;
	/// <summary>
	/// Set by any screen tap during the presentation so TweenExp stops running full-bar passes and
	/// uses the shorter final tween.
	/// </summary>
	private bool bSkipTween = false;

	public DNMIcon[] iconFertilizers;
	/// <summary>
	/// Result type from the feed response; values 1, 2 and 3 choose a particle effect and it
	/// returns to 0 once that effect is spawned.
	/// </summary>
	private byte feedResultState = 0;
	private GameObject mSuccessprefab;

	public DNMButton NextBtn;
	public DNMButton PrevBtn;
	public Actor3DLoader actorLoader;
	public Transform myPet;
	/// <summary>
	/// One-shot request for the attack animation; LoadActorEndHandler plays it once and switches
	/// back to AWAIT.
	/// </summary>
	private PET_ANIMATION petAnimation;
	private MultiLoader assetLoader = new MultiLoader();

	protected override void Awake()
	{
		base.Awake();

		NGUITools.SetActive(guildHallBtn.gameObject, true);
		// The talent and guild war buttons appear only when their configuration variables are
		// nonzero.
		NGUITools.SetActive(guildTalentBtn.gameObject, ConstDataUtil.GetIVariable(362) != 0); // 天賦功能開啟
		NGUITools.SetActive(guildWarBtn.gameObject, ConstDataUtil.GetIVariable(364) != 0); // 公會戰功能
		notifyMarkInBattleRound.Stop();
		NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);

		// Open and close buttons share one handler because it simply toggles both the description
		// panel and the open button.
		UIEventListener.Get(openPetSkillDecBtn.gameObject).onClick += OnOpenPetDecClick;
		UIEventListener.Get(closePetSkillDecBtn.gameObject).onClick += OnOpenPetDecClick;
		UIEventListener.Get(unlockPetBtn.gameObject).onClick += OnUnlockPetClick;
		UIEventListener.Get(autoFeedPetBtn.gameObject).onClick += OnAutoSelectMaterialsClick;
		UIEventListener.Get(feedPetBtn.gameObject).onClick += OnFeedPetClick;
		UIEventListener.Get(screenBtn.gameObject).onClick += OnScreemClick;
		UIEventListener.Get(guildPetExplainBtn.gameObject).onClick += OnGuildPetExplainClick;
		UIEventListener.Get(guildHallBtn.gameObject).onClick += OnGuildHallClick;
		UIEventListener.Get(guildTalentBtn.gameObject).onClick += OnGuildTalentClick;
		UIEventListener.Get(guildWarBtn.gameObject).onClick += OnGuildWarClick;

		EventDelegate.Add(sliderPetBool.onChange, SelectPetChanged);

		UIEventListener.Get(NextBtn.gameObject).onClick += NextBtnClickHandler;
		UIEventListener.Get(PrevBtn.gameObject).onClick += PrevBtnClickHandler;

		// Empties all feed slots before the first show so no stale item IDs are drawn.
		ResetMaterial();
	}

	protected override void OnShow(object info)
	{
		ModuleBase<GuildPetModule>.Instance.isEnterGuildPetFeed = true;
		// Takes the index the module remembers, so the screen reopens on the last pet viewed.
		if (currentPetIndex != ModuleBase<GuildPetModule>.Instance.SelectedPetIndex)
		{
			currentPetIndex = ModuleBase<GuildPetModule>.Instance.SelectedPetIndex;
		}


		// Order matters: the data records and base cards are built from listGuildPetTable, and the
		// item list pairs them by position.
		listGuildPetTable = GetGuildPetTableList();
		myGuildPetData = GetGuildPetDataList();
		listGuildPetsBaseCards = GetGuildPetBaseCardList();
		listGuildPetItemList = GetGuildPetItemList();
		// Without server data every pet stays a locked placeholder with zero experience.
		if (ModuleBase<GuildPetModule>.Instance.GuildPetsList != null)
		{
			CompareGuildPetDataDB();
		}
		CheckAllGuildPetRare();
		currentPet = listGuildPetItemList[ModuleBase<GuildPetModule>.Instance.SelectedPetIndex];

		UpdatePet3D();
		UpdateBtn();

		NGUITools.SetActive(objPetSkillDec, false);
		NGUITools.SetActive(objLV, !currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(unlockPetBtn.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(labelLock.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objShade, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objPetBool, !currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objPetDialogue, false);
		NGUITools.SetActive(expProgressBarAfterExp.gameObject, false);
		NGUITools.SetActive(screenBtn.gameObject, false);
		NGUITools.SetActive(openPetSkillDecBtn.gameObject, true);

		//神獸解鎖權限
		if (ModuleBase<GuildModule>.Instance.MyClass != 3)
		{
			NGUITools.SetActive(unlockPetBtn.gameObject, false);
		}

		if (currentPet.GuildPetData.m_ConstdataID == ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet)
		{
			sliderPetBool.value = 1.0f;
		}
		else
		{
			sliderPetBool.value = 0.0f;
		}

		labelName.text = currentPet.BaseCardData.GetCardName();
		labelPetSpace.text = ModuleBase<GuildPetModule>.Instance.petUnlock.ToString() + "/" + ModuleBase<GuildPetModule>.Instance.PetLimit.ToString();

		feedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		autoFeedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		// Must run before GetGuildPetSkillNameAndDec, which picks the skill row matching
		// currentPetLV.
		UpdateCurrentPetLevel();
		GetGuildPetSkillNameAndDec();

		// Returning from the item list page passes the selected BackpackItem array here, which the
		// pending callback turns into feed slots.
		if (info is BackpackItem[])
		{
			var materials = info as BackpackItem[];
			if (OnItemListPanelReturn != null)
			{
				OnItemListPanelReturn(materials);
			}
		}

		OnItemListPanelReturn = null;
		// Removing before adding keeps one subscription per handler across repeated shows.
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;

		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateNotifyIsInBattle;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick += UpdateNotifyIsInBattle;
		ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();
	}

	// 換神獸後更新UI
	private void UpdateGuildPetInfoUI()
	{
		UpdatePet3D();
		NGUITools.SetActive(unlockPetBtn.gameObject, currentPet.GuildPetData.m_Lock);
		//神獸解鎖權限
		if (ModuleBase<GuildModule>.Instance.MyClass != 3)
		{
			NGUITools.SetActive(unlockPetBtn.gameObject, false);
		}

		NGUITools.SetActive(labelLock.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objLV, !currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(labelLock.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objShade, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objPetBool, !currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(expProgressBarAfterExp.gameObject, false);

		if (currentPet.GuildPetData.m_ConstdataID == ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet)
		{
			sliderPetBool.value = 1.0f;
		}
		else
		{
			sliderPetBool.value = 0.0f;
		}

		labelName.text = currentPet.BaseCardData.GetCardName();


		feedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		autoFeedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		UpdateCurrentPetLevel();
		GetGuildPetSkillNameAndDec();
	}

	protected override void OnHide()
	{
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
		ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;
		foreach (Transform child in objParticleRoot.transform)
		{
			Destroy(child.gameObject);
		}
		ResetMaterial();
		ResetCostGold();
	}

	// 只抓神獸列表資訊
	private List<GUILD_PET> GetGuildPetTableList()
	{
		List<GUILD_PET> guildPetTableList = new List<GUILD_PET>();
		DataTable table;
		table = ConstDataReader.Instance.GetTable("GUILD_PET");
		foreach (GUILD_PET data in table)
		{
			if (ShouldBeDisplay(data))
			{
				guildPetTableList.Add(data);
			}
		}
		return guildPetTableList;
	}

	/// <summary>
	/// Looks up the pet's buff group in the pet table, gathers every skill row of that group, and
	/// takes the first row whose guild level equals currentPetLV. If no row matches,
	/// currentPetSkillID keeps its previous value, so the labels show that skill.
	/// </summary>
	private void GetGuildPetSkillNameAndDec()
	{
		List<GUILD_PET_SKILL> guildPetSkillTableList = new List<GUILD_PET_SKILL>();
		DataTable table;
		table = ConstDataReader.Instance.GetTable("GUILD_PET_SKILL");
		foreach (GUILD_PET_SKILL data in table)
		{
			if (data == null)
			{
				continue;
			}
			guildPetSkillTableList.Add(data);
		}
		for (int i = 0; i < listGuildPetTable.Count; i++)
		{
			if (currentPet.GuildPetData.m_ConstdataID == listGuildPetTable[i].n_ID)
			{
				// The table value is run through FullToHalf before being compared with
				// n_BUFF_GROUP.
				currentPetSkillGroup = ConstDataUtil.FullToHalf(listGuildPetTable[i].n_PET_BUFF);
				break;
			}
		}
		List<GUILD_PET_SKILL> CuttrentPetSkillList = new List<GUILD_PET_SKILL>();
		for (int i = 0; i < guildPetSkillTableList.Count; i++)
		{
			if (guildPetSkillTableList[i].n_BUFF_GROUP == currentPetSkillGroup)
			{
				CuttrentPetSkillList.Add(guildPetSkillTableList[i]);
			}
		}
		for (int i = 0; i < CuttrentPetSkillList.Count; i++)
		{
			if (CuttrentPetSkillList[i].n_GUILD_LEVEL == currentPetLV)
			{
				currentPetSkillID = CuttrentPetSkillList[i].n_SKILL;
				break;
			}
		}
		labelBuffName.text = ConstDataUtil.GetSkillName(ConstDataUtil.FullToHalf(currentPetSkillID));
		labelBuffDesc.text = ConstDataUtil.GetSkillContent(ConstDataUtil.FullToHalf(currentPetSkillID));
	}

	// 用神獸列表資訊建立【玩家資訊】
	private List<GuildPetData> GetGuildPetDataList()
	{
		List<GuildPetData> myGuildPetList = new List<GuildPetData>();
		foreach (GUILD_PET data in listGuildPetTable)
		{
			GuildPetData myPetData = new GuildPetData();
			myPetData.m_ConstdataID = data.n_ID;
			myPetData.m_Exp = 0;
			myPetData.m_GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
			myPetData.m_Lock = true;
			myGuildPetList.Add(myPetData);
		}
		return myGuildPetList;
	}

	private bool ShouldBeDisplay(GUILD_PET data)
	{
		if (data == null)
		{
			return false;
		}
		return true;
	}

	// 建神獸內部邏輯名稱
	private List<BaseCard> GetGuildPetBaseCardList()
	{
		List<BaseCard> guildPetCardNames = new List<BaseCard>();
		foreach (GUILD_PET data in listGuildPetTable)
		{
			BaseCard guildPetCardName = BaseCard.CreateBaseItem(data.n_CARD);
			if (guildPetCardName == null)
			{
				continue;
			}

			guildPetCardNames.Add(guildPetCardName);

		}
		return guildPetCardNames;
	}

	// 用【可展示神獸列表】創建 神獸卡物件 來建立【玩家資訊】
	private List<GuildPetItem> GetGuildPetItemList()
	{
		List<GuildPetItem> myGuildPetList = new List<GuildPetItem>();
		for (int i = 0; i < myGuildPetData.Count; i++)
		{
			GuildPetItem guildPetItem = new GuildPetItem(myGuildPetData[i], listGuildPetsBaseCards[i]);
			myGuildPetList.Add(guildPetItem);
		}
		return myGuildPetList;
	}

	/// <summary>
	/// Derives each pet's level from its experience and raises its card rarity to the highest stage
	/// reached. For example, with stage thresholds of 10, 20 and 30, a level 25 pet is raised to
	/// rarity 3. Pets below the stage 2 threshold are left untouched.
	/// </summary>
	private void CheckAllGuildPetRare()
	{
		int guildPetRareStage2 = ConstDataUtil.GetIVariable(333);
		int guildPetRareStage3 = ConstDataUtil.GetIVariable(334);
		int guildPetRareStage4 = ConstDataUtil.GetIVariable(335);
		foreach (GuildPetItem petItem in listGuildPetItemList)
		{
			int level = ConstDataUtil.GetGuildPetLevel(petItem.GuildPetData.m_Exp, 1);
			if (level >= guildPetRareStage4)
			{
				petItem.BaseCardData.UpgradeRareTo(4);
			}
			else if (level >= guildPetRareStage3)
			{
				petItem.BaseCardData.UpgradeRareTo(3);
			}
			else if (level >= guildPetRareStage2)
			{
				petItem.BaseCardData.UpgradeRareTo(2);
			}
		}
	}

	/// <summary>
	/// Picks a random line from the pet's tip row: Random.Range with integers excludes the maximum,
	/// so EAT draws 1 to 3 and START draws 1 or 2. Returns an empty string when no row has the
	/// current pet's ID.
	/// </summary>
	private string GetPetDialogue(PET_TALK petTalkType)
	{
		string guildPetTalk = string.Empty;
		List<GUILD_PET_TIP> guildPetTalkList = new List<GUILD_PET_TIP>();
		DataTable table;
		table = ConstDataReader.Instance.GetTable("GUILD_PET_TIP");
		foreach (GUILD_PET_TIP data in table)
		{
			if (data == null)
			{
				continue;
			}
			guildPetTalkList.Add(data);
		}

		for (int i = 0; i < guildPetTalkList.Count; i++)
		{
			if (currentPet.GuildPetData.m_ConstdataID == guildPetTalkList[i].n_ID)
			{
				if (petTalkType == PET_TALK.EAT)
				{
					int rdEatNum = UnityEngine.Random.Range(1, 4);
					if (rdEatNum == 1)
					{
						guildPetTalk = guildPetTalkList[i].s_EAT1;
					}
					else if (rdEatNum == 2)
					{
						guildPetTalk = guildPetTalkList[i].s_EAT2;
					}
					else
					{
						guildPetTalk = guildPetTalkList[i].s_EAT3;
					}
					break;
				}
				else if (petTalkType == PET_TALK.START)
				{
					int rdStartNum = UnityEngine.Random.Range(1, 3);
					if (rdStartNum == 1)
					{
						guildPetTalk = guildPetTalkList[i].s_START1;
					}
					else if (rdStartNum == 2)
					{
						guildPetTalk = guildPetTalkList[i].s_START2;
					}
					break;
				}
			}
		}
		return guildPetTalk;
	}

	/// <summary>
	/// Switches to the given pet, clears slots and cost, then refreshes the pet-dependent UI.
	/// </summary>
	private void GuildPetChangedHandler(GuildPetItem item)
	{
		currentPet = item;
		ResetMaterial();
		ResetCostGold();
		UpdateGuildPetInfoUI();
	}

	/// <summary>
	/// For each pet item, replaces its placeholder data with the server record of the same
	/// m_ConstdataID, skipping null server entries; items with no match keep their current data.
	/// </summary>
	private void CompareGuildPetDataDB()
	{
		List<GuildPetData> DBGuildPetData = ModuleBase<GuildPetModule>.Instance.GuildPetsList;

		for (int i = 0; i < listGuildPetItemList.Count; i++)
		{
			for (int j = 0; j < DBGuildPetData.Count; j++)
			{
				if (DBGuildPetData[j] == null)
				{
					continue;
				}

				if (listGuildPetItemList[i].GuildPetData.m_ConstdataID == DBGuildPetData[j].m_ConstdataID)
				{
					listGuildPetItemList[i].GuildPetData = DBGuildPetData[j];
					break;
				}
			}
		}
	}

	/// <summary>
	/// After CompareGuildPetDataDB swaps records in the list, copies the matching record onto
	/// currentPet so later level and experience reads see the server values.
	/// </summary>
	private void UpdateCurrentPetData()
	{
		for (int i = 0; i < listGuildPetItemList.Count; i++)
		{
			if (listGuildPetItemList[i].GuildPetData.m_ConstdataID == currentPet.GuildPetData.m_ConstdataID)
			{
				currentPet.GuildPetData = listGuildPetItemList[i].GuildPetData;
				break;
			}
		}
	}

	// 點能力技能按鈕
	private void OnOpenPetDecClick(GameObject go)
	{
		NGUITools.SetActive(objPetSkillDec, !objPetSkillDec.activeSelf);
		NGUITools.SetActive(openPetSkillDecBtn.gameObject, !openPetSkillDecBtn.gameObject.activeSelf);
	}

	// 點解鎖神獸按鈕
	private void OnUnlockPetClick(GameObject go)
	{
		ModuleBase<GuildPetModule>.Instance.UnLockGuildPet(currentPet, UpdateUnLockPet);
	}

	// 點餵食按鈕
	private void OnFeedPetClick(GameObject go)
	{
		// A feed that is still waiting for its answer takes no second request.
		if (Singleton<GameServerService>.Instance.ContainsRequest(typeof(DivinaMProtocol.GuildPet.FeedGuildPetReq)))
		{
			return;
		}

		bool hasMaterial = false;
		foreach (DivinaMProtocol.Common.TradeItemInfo material in materialData)
		{
			if (material != null)
			{
				hasMaterial = true;
				break;
			}
		}

		if (!hasMaterial)
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(1396));
			return;
		}

		if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold < totalFeedCost)
		{
			DNMTools.ShowMessage(2954);// 霍林幣不足,無法強化
			return;
		}

		if (ModuleBase<ItemModule>.Instance.IsFull)
		{
			DNMTools.ShowItemFullMessage();
			return;
		}

		if (ModuleBase<CardModule>.Instance.IsFull)
		{
			DNMTools.ShowCardFullMessage();
			return;
		}

		// Empty slots are left out, so the request carries only real materials in slot order.
		List<DivinaMProtocol.Common.TradeItemInfo> materialList = new List<DivinaMProtocol.Common.TradeItemInfo>();
		foreach (DivinaMProtocol.Common.TradeItemInfo material in materialData)
		{
			if (material == null) continue;
			materialList.Add(material);
		}

		// Subscribed per request and removed in OnEnhanceServerResponse; the pending-request check
		// above keeps this from stacking a second handler.
		ModuleBase<GuildPetModule>.Instance.OnPetEnhanceComplete += OnEnhanceServerResponse;
		ModuleBase<GuildPetModule>.Instance.FeedPet(currentPet.GuildPetData.m_ConstdataID, materialList);
	}

	private void OnGuildPetExplainClick(GameObject go)
	{
		// Single confirm button with no callback, so the popup only closes.
		var param = new ButtonParam();
		param.buttonText = ConstDataUtil.GetUIText(522); // 確定
		param.buttonCallback = null;
		param.buttonType = ButtonParam.MessageBoxButtonType.Confirm;
		MessageBoxShower shower = new MessageBoxShower(ConstDataUtil.GetUIText(1359), new ButtonParam[] { param });
		shower.strTitle = ConstDataUtil.GetUIText(1371);
		shower.titleColor = Color.white;
		Singleton<UIManager>.Instance.Popup(UIName.GuildWarMessageBox, shower);
	}

	// 開演出
	private void OnScreemClick(GameObject go)
	{
		if (isShowSelectResult)
		{
			NGUITools.SetActive(objPetDialogue, false);
			labelPetDialogue.text = string.Empty;
			isShowSelectResult = false;
			NGUITools.SetActive(screenBtn.gameObject, false);
		}
		else
		{
			bSkipTween = true;
			if (!isShowFeedResult)
			{
				return;
			}
			if (!isShowPetLVUpResult)
			{
				return;
			}
			if (!isShowPetRareUpResult)
			{
				return;
			}
			if (!isShowPetDialogueResult)
			{
				OpenPetDialogue(PET_TALK.EAT);
				isShowPetDialogueResult = true;
				return;
			}
			if (!isShowRewardUI)
			{
				OpenRewardUI();
			}
		}
	}

	// 自動挑素材
	public void OnAutoSelectMaterialsClick(GameObject go)
	{
		ModuleBase<GuildPetModule>.Instance.enhancePetCost = CountMaterialItemMoney();
		ResetMaterial();
		ResetCostGold();

		int nIndex = 0;
		int trimIndex = ConstDataUtil.GetIVariable(375);
		for (int i = 1; i <= trimIndex; ++i)
		{
			if (i != trimIndex)
				nIndex = AddMaterialbyItemData(i + 1, ItemType.GUILD_PET_MEDICINE, nIndex);
			if (nIndex >= MAX_MATERIAL_AMOUNT)
				break;
		}

		UpdateGold();
		PreviewExp();
	}

	/// <summary>
	/// Puts whole stacks of matching items into consecutive slots starting at nIndex and returns
	/// the next free index. Items with no strengthen value, locked items and items already in a
	/// slot are skipped. Setting SellStack to StackNum marks the full stack as used.
	/// </summary>
	protected int AddMaterialbyItemData(int nIntensity, ItemType nItemType, int nIndex)
	{
		foreach (var item in ModuleBase<ItemModule>.Instance.ItemList)
		{
			if (item.StrengthenItem <= 0)
				continue;
			if(item.IsLock)
				continue;
			if (IsMaterialExist(item.UniqueID))
				continue;
			// The item type is a bit flag, so any overlap with nItemType counts as a match.
			if (item.Data.n_INTENSITY == nIntensity && (item.Type & nItemType) != 0)
			{
				var info = new DivinaMProtocol.Common.TradeItemInfo();
				info.m_iItemUniqueID = item.UniqueID;
				info.m_iItemID = item.ItemID;
				info.m_iAmount = item.StackNum;
				materialData[nIndex] = info;
				labelMaterialNum[nIndex].text = info.m_iAmount.ToString();
				materialEquipment[nIndex].ItemID = item.ItemID;
				item.SellStack = item.StackNum;
				++nIndex;
			}
			if (nIndex >= MAX_MATERIAL_AMOUNT)
				return nIndex;
		}
		return nIndex;
	}

	/// <summary>
	/// Scanning stops at the first empty slot, relying on slots being filled from index 0 onward.
	/// </summary>
	protected bool IsMaterialExist(long uniqueID)
	{
		foreach (var data in materialData)
		{
			// Casting to object makes this a plain reference null check.
			if (data as object == null)
				break;
			if (data.m_iItemUniqueID == uniqueID)
				return true;
		}
		return false;
	}

	//lock重新更新
	private void UpdateUnLockPet()
	{
		GameObject fxPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<UnityEngine.GameObject>(AssetHelper.GetFX(UNLOCK_PARTICLE_NAME));
		GameObject instantiatedObj = DNMTools.ClonePrefabToParent(fxPrefab, objParticleRoot);
		CompareGuildPetDataDB();
		UpdatePet3D();
		// Cleared here as well so the UI below shows the unlocked state even if the matching
		// server record was not found.
		currentPet.GuildPetData.m_Lock = false;
		NGUITools.SetActive(labelLock.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(unlockPetBtn.gameObject, currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objShade, currentPet.GuildPetData.m_Lock);

		NGUITools.SetActive(objLV, !currentPet.GuildPetData.m_Lock);
		NGUITools.SetActive(objPetBool, !currentPet.GuildPetData.m_Lock);
		feedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		autoFeedPetBtn.isEnabled = !currentPet.GuildPetData.m_Lock;
		ModuleBase<GuildPetModule>.Instance.CountUnlockPets();
		labelPetSpace.text = ModuleBase<GuildPetModule>.Instance.petUnlock.ToString() + "/" + ModuleBase<GuildPetModule>.Instance.PetLimit.ToString();
		UpdateCurrentPetLevel();
	}

	/// <summary>
	/// Recomputes level and in-level experience, then shows them; for example, 250 of 500 needed
	/// sets the bar to 0.5.
	/// </summary>
	private void UpdateCurrentPetLevel()
	{
		CountCurrentPetLV();
		CountNowTotalNeedExp();
		labelLV.text = currentPetLV.ToString();
		labelExp.text = nowExp.ToString() + "/" + neededExp;
		sliderPetExp.value = (float)nowExp / neededExp;
	}

	private void CardStrengthenRenderer(object data)
	{
		UpdateMaterialData();
	}

	/// <summary>
	/// Opens the item list page with the current slots pre-selected. The selection comes back
	/// through OnShow into UpdateMaterial. The cost is zeroed here because UpdateMaterial adds onto
	/// totalFeedCost without resetting it.
	/// </summary>
	protected void UpdateMaterialData()
	{
		ResetCostGold();
		ModuleBase<GuildPetModule>.Instance.enhancePetCost = CountMaterialItemMoney();
		int intItemList = (int)ItemType.GUILD_PET_MEDICINE;
		ItemPanelShower shower = new ItemPanelShower();
		shower.listItem = GetMaterialItemList(intItemList);
		shower.listFilter = ModuleBase<ItemModule>.Instance.ListFilterItem(intItemList);
		shower.panelMode = ItemPanelMode.GUILD_PET_FEED;
		shower.sortType = ModuleBase<ItemModule>.Instance.GetPanelSortType(ItemPanelMode.ENHANCE_MATERIAL_CHOICE);

		// 給預設勾選的item
		foreach (DivinaMProtocol.Common.TradeItemInfo material in materialData)
		{
			if (material != null)
				shower.SelectedList.Add(material.m_iItemUniqueID);
		}

		OnItemListPanelReturn += UpdateMaterial;
		Singleton<UIManager>.Instance.OpenNextPage(UIName.ItemList, shower);
	}

	/// <summary>
	/// Returns null when the type mask is not positive or the bag is empty; otherwise returns items
	/// that share a type bit with the mask and have a nonzero strengthen value.
	/// </summary>
	private List<BackpackItem> GetMaterialItemList(int totalListType)
	{
		if (totalListType <= 0)
		{
			return null;
		}
		if (ModuleBase<ItemModule>.Instance.ItemList == null || ModuleBase<ItemModule>.Instance.ItemList.Count <= 0)
		{
			return null;
		}
		List<BackpackItem> listItem = new List<BackpackItem>();
		foreach (BackpackItem item in ModuleBase<ItemModule>.Instance.ItemList)
		{
			if (item == null)
			{
				continue;
			}
			if ((totalListType & (int)item.Type) <= 0)
			{
				continue;
			}
			if (item.StrengthenItem == 0)
			{
				continue;
			}
			listItem.Add(item);
		}
		return listItem;
	}

	protected void UpdateMaterial(BackpackItem[] materials)
	{
		// A selection larger than the slot count is ignored entirely, leaving the current slots
		// unchanged.
		if (materials.Length > 3)
		{
			Debug.Log("Too many materials");
			return;
		}

		ResetMaterial();

		for (int i = 0; i < materials.Length; ++i)
		{
			if (materials[i] != null)
			{
				materialEquipment[i].ItemID = materials[i].ItemID;
				var info = new TradeItemInfo();
				info.m_iItemUniqueID = materials[i].UniqueID;
				info.m_iItemID = materials[i].ItemID;
				// A SellStack of 0 is treated as a single item.
				info.m_iAmount = materials[i].SellStack == 0 ? (short)1 : materials[i].SellStack;
				materialData[i] = info;
				labelMaterialNum[i].text = info.m_iAmount.ToString();
			}
		}
		UpdateGold();
		PreviewExp();
	}

	/// <summary>
	/// Clears by the renderer count while also indexing materialData and labelMaterialNum, so those
	/// arrays must be at least as long as materialEquipment.
	/// </summary>
	public void ResetMaterial()
	{
		for (int i = 0; i < materialEquipment.Length; ++i)
		{
			materialData[i] = null;
			labelMaterialNum[i].text = string.Empty;
			materialEquipment[i].ItemID = 0;
			materialEquipment[i].Invalidate(false);
		}
	}
	// 還原成0
	protected void ResetCostGold()
	{
		totalFeedCost = 0;
		// A locked pet shows no cost at all rather than 0.
		if (currentPet.GuildPetData.m_Lock)
		{
			labelPetNeedMoney.text = string.Empty;
		}
		else
		{
			labelPetNeedMoney.text = totalFeedCost.ToString();
		}
		NGUITools.SetActive(expProgressBarAfterExp.gameObject, false);
	}

	/// <summary>
	/// Adds amount times the per-unit cost for each filled slot up to the first empty one. For
	/// example, a unit cost of 200 with amounts 5 and 3 adds 1600. A zero total leaves the label
	/// unchanged.
	/// </summary>
	protected void UpdateGold()
	{
		int unitCost = ModuleBase<GuildPetModule>.Instance.enhancePetCost;
		foreach (TradeItemInfo data in materialData)
		{
			if (data as object == null)
				break;
			totalFeedCost += (data.m_iAmount * unitCost);
		}

		if (totalFeedCost == 0)
			return;
		labelPetNeedMoney.text = totalFeedCost.ToString();
	}

	/// <summary>
	/// The per-unit feed cost comes from the level row for currentPetLV, keyed through HalfToFull.
	/// </summary>
	protected int CountMaterialItemMoney()
	{
		int tradeOffMoney = 0;
		LEVEL_DATA levelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull((int)currentPetLV));
		tradeOffMoney = levelData.n_PET_MONEY;
		return tradeOffMoney;
	}

	private void CountCurrentPetLV()
	{
		int lv = ConstDataUtil.GetGuildPetLevel(currentPet.GuildPetData.m_Exp, 1);
		currentPetLV = lv;
		ModuleBase<GuildPetModule>.Instance.currentPetLV = lv;
	}

	/// <summary>
	/// In-level progress is total experience minus the current level's cumulative total; the
	/// requirement is the next level's n_PET_EXP. For example, 1250 total with a level total of
	/// 1000 and a next requirement of 500 gives 250/500. At max level, nextLV is clamped and nowExp
	/// is forced to neededExp so the bar reads full.
	/// </summary>
	private void CountNowTotalNeedExp()
	{
		int nextLV = currentPetLV + 1;
		nextLV = System.Math.Min(nextLV, guildPetLVMax);

		var nowLevelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(currentPetLV));
		var nextLevelData = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(nextLV));

		totalExp = nowLevelData.n_PET_TOTALEXP;
		neededExp = nextLevelData.n_PET_EXP;
		nowExp = currentPet.GuildPetData.m_Exp - totalExp;
		if (currentPetLV == guildPetLVMax)
		{
			nowExp = neededExp;
		}
	}

	/// <summary>
	/// Shows where the experience would land after feeding: each slot adds its item's strengthen
	/// value times its amount, on top of nowExp. For example, 3 items worth 100 plus 250 reads
	/// 550/500, past the next level. Slots whose item is no longer in the bag add nothing.
	/// </summary>
	protected void PreviewExp()
	{
		if (currentPetLV >= guildPetLVMax)
		{
			return;
		}
		NGUITools.SetActive(expProgressBarAfterExp.gameObject, true);
		int expFromMaterials = 0;
		foreach (TradeItemInfo data in materialData)
		{
			if (data as object == null)
				break;
			BackpackItem item = ModuleBase<ItemModule>.Instance.FindItemByUID(data.m_iItemUniqueID);
			if (item == null)
				continue;
			expFromMaterials += item.Data.n_STRENGTHEN_ITEM * data.m_iAmount;
		}
		expFromMaterials = expFromMaterials + (int)nowExp;
		expProgressBarAfterExp.value = (float)expFromMaterials / (float)neededExp;
		labelExp.text = expFromMaterials.ToString() + "/" + neededExp.ToString();
	}

	/// <summary>
	/// Handles the feed result. It records the level before feeding, loads the server records and
	/// computes the new level. It then spawns the feed effect and plays one per-slot tween for each
	/// filled slot.
	/// </summary>
	public void OnEnhanceServerResponse(byte type)
	{
		NGUITools.SetActive(screenBtn.gameObject, true);
		pastPetLV = currentPetLV;
		CompareGuildPetDataDB();
		UpdateCurrentPetData();
		CountCurrentPetLV();

		feedResultState = type;
		ModuleBase<GuildPetModule>.Instance.OnPetEnhanceComplete -= OnEnhanceServerResponse;

		// Index of the last filled slot; only its tween gets the completion callback, so the
		// result chain starts once.
		int num = 0;
		for (int i = 0; i < materialData.Length; i++)
		{
			if (materialData[i] == null)
				continue;
			num = i;
		}

		GameObject clearfxPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<UnityEngine.GameObject>(AssetHelper.GetFX(ENHANCE_CLEAR_FEED_NAME));
		if (clearfxPrefab != null)
		{
			GameObject tweenBg = NGUITools.AddChild(objRoot, clearfxPrefab);
			Vector3 pos = tweenBg.transform.localPosition;
			pos.z = -100.0f;
			tweenBg.transform.localPosition = pos;

			AudioPlayer audioPlayer = tweenBg.GetComponent<AudioPlayer>();
			if (audioPlayer != null)
			{
				audioPlayer.autoPlay = false;

			}
			if (tweenBg != null)
			{
				for (int i = 1; i <= 3; ++i)
				{
					// The effect prefab must contain children named 1 to 3, one per slot; each
					// one's TweenNull hides that slot's icon and count when it finishes.
					GameObject ef = Extension.FindInChild(tweenBg, i.ToString());
					if (ef == null)
						continue;
					evolveEffects[i - 1] = ef.GetComponentInChildren<TweenEffect>();
					materialtweenNull[i - 1] = ef.GetComponentInChildren<TweenNull>();
				}
			}
			materialtweenNull[0].SetOnFinished(new EventDelegate.Callback(ResetIconFertilizers1));
			materialtweenNull[1].SetOnFinished(new EventDelegate.Callback(ResetIconFertilizers2));
			materialtweenNull[2].SetOnFinished(new EventDelegate.Callback(ResetIconFertilizers3));
		}
		for (int i = 0; i < materialData.Length; i++)
		{
			if (materialData[i] == null)
				continue;
			if (i == num)
			{
				evolveEffects[i].Execute(OnFeedResultStateComplete);
			}
			else
			{
				evolveEffects[i].Execute(null);
			}
		}
		DNMTools.PlaySound(EVOLVE_SOUND);
	}

	/// <summary>
	/// Spawns the particle that matches the result type, clears the slots and starts the experience
	/// tween chain.
	/// </summary>
	private void OnFeedResultStateComplete(IOperation operation)
	{
		// 進化完成觸發事件
		isShowFeedResult = true;
		if (feedResultState == 1)
		{
			GameObject fxGoodPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<UnityEngine.GameObject>(AssetHelper.GetFX(ENHANCE_GOOD_PARTICLE_NAME));
			GameObject GooComponent = DNMTools.ClonePrefabToParent(fxGoodPrefab, objParticleRoot);
			NGUITools.SetLayer(GooComponent, objParticleRoot.layer);
			Vector3 goodPos = GooComponent.transform.localPosition;
			goodPos.z = -100.0f;
			GooComponent.transform.localPosition = goodPos;
		}
		else if (feedResultState == 2)
		{
			GameObject fxExcellentPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<UnityEngine.GameObject>(AssetHelper.GetFX(ENHANCE_EXCELLENT_PARTICLE_NAME));
			GameObject ExcComponent = DNMTools.ClonePrefabToParent(fxExcellentPrefab, objParticleRoot);
			NGUITools.SetLayer(ExcComponent, objParticleRoot.layer);
			Vector3 exPos = ExcComponent.transform.localPosition;
			exPos.z = -100.0f;
			ExcComponent.transform.localPosition = exPos;
		}
		else if (feedResultState == 3)
		{
			GameObject fxSuperPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(ENHANCE_SUPER_PARTICLE_NAME));
			GameObject SupComponent = DNMTools.ClonePrefabToParent(fxSuperPrefab, objParticleRoot);
			NGUITools.SetLayer(SupComponent, objParticleRoot.layer);
			Vector3 suPos = SupComponent.transform.localPosition;
			suPos.z = -100.0f;
			SupComponent.transform.localPosition = suPos;
		}

		for (int i = 0; i < materialData.Length; i++)
		{
			materialData[i] = null;
		}
		feedResultState = 0;
		isShowPetLVUpResult = true;
		TweenExp(null);
	}

	/// <summary>
	/// Runs once per level gained. Each pass shows the old level, tweens the bar to full, raises
	/// pastPetLV and, via TweenLvUpFinished and LvUpEffect, calls itself again. For example, going
	/// from level 3 to 5 gives two full passes, then the last pass tweens to the new in-level ratio
	/// and finishes in PetLVUpComplete. With bSkipTween set, the full passes are skipped.
	/// </summary>
	private void TweenExp(IOperation operation)
	{
		labelLV.text = pastPetLV.ToString();
		GetGuildPetSkillNameAndDec();
		if (currentPetLV > pastPetLV && !bSkipTween)
		{
			TweenSlider tween = TweenSlider.Begin(sliderPetExp.gameObject, 0.5f, 1);
			tween.enabled = true;
			// Restarts a bar that is already full from empty, so each level-up pass visibly fills.
			if (tween.from == 1)
			{
				tween.from = 0;
			}
			EventDelegate.Add(tween.onFinished, TweenLvUpFinished, true);
			pastPetLV++;
			labelLV.text = pastPetLV.ToString();
		}
		else
		{
			CountNowTotalNeedExp();
			expProgressBarAfterExp.value = (float)nowExp / neededExp;
			// At max level there is no further ratio to tween to, so the chain finishes at once.
			if (currentPetLV >= guildPetLVMax)
			{
				LvUpEffect.Stop();
				PetLVUpComplete();
				return;
			}
			TweenSlider tween = TweenSlider.Begin(sliderPetExp.gameObject, bSkipTween ? 0.2f : 0.5f, (float)nowExp / neededExp);
			tween.enabled = true;
			if (tween.from == 1)
			{
				tween.from = 0;
			}
			EventDelegate.Add(tween.onFinished, PetLVUpComplete, true);
			LvUpEffect.Stop();
		}
	}

	private void TweenLvUpFinished()
	{
		LvUpEffect.Execute(TweenExp);
	}

	private void ResetIconFertilizers1()
	{
		NGUITools.SetActive(iconFertilizers[0].gameObject, false, false);
		labelMaterialNum[0].text = string.Empty;
	}

	private void ResetIconFertilizers2()
	{
		NGUITools.SetActive(iconFertilizers[1].gameObject, false, false);
		labelMaterialNum[1].text = string.Empty;
	}

	private void ResetIconFertilizers3()
	{
		NGUITools.SetActive(iconFertilizers[2].gameObject, false, false);
		labelMaterialNum[2].text = string.Empty;
	}

	/// <summary>
	/// Shows the final level and experience, clears cost and slots, then checks whether the rarity
	/// must rise.
	/// </summary>
	private void PetLVUpComplete()
	{
		// 等級進化完成
		UpdateCurrentPetLevel();
		ResetCostGold();
		ResetMaterial();
		CheckCurrentPetUpRare();
		isShowPetLVUpResult = true;
	}

	/// <summary>
	/// A rarity effect plays only when the level has reached a stage whose rarity the card does not
	/// have yet; otherwise the rarity stage is marked done at once so the screen tap can move on.
	/// </summary>
	private void CheckCurrentPetUpRare()
	{
		int guildPetRareStage2 = ConstDataUtil.GetIVariable(333);
		int guildPetRareStage3 = ConstDataUtil.GetIVariable(334);
		int guildPetRareStage4 = ConstDataUtil.GetIVariable(335);
		if (currentPetLV >= guildPetRareStage4 && currentPet.BaseCardData.Rare <= 3)
		{
			CheckAllGuildPetRare();
			PetRareUpEffect();
		}
		else if (currentPetLV >= guildPetRareStage3 && currentPet.BaseCardData.Rare <= 2)
		{
			CheckAllGuildPetRare();
			PetRareUpEffect();
		}
		else if (currentPetLV >= guildPetRareStage2 && currentPet.BaseCardData.Rare <= 1)
		{
			CheckAllGuildPetRare();
			PetRareUpEffect();
		}
		else
		{
			isShowPetRareUpResult = true;
		}
	}

	/// <summary>
	/// Clears earlier particles, spawns the evolve effect in front of the model, and completes when
	/// its TweenNull finishes, or at once if the prefab has none.
	/// </summary>
	private void PetRareUpEffect()
	{
		// 進化特效
		foreach (Transform child in objParticleRoot.transform)
		{
			Destroy(child.gameObject);
		}

		GameObject petRareUp = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(evolveFxPrefabPath));
		GameObject instantiatedObj = DNMTools.ClonePrefabToParent(petRareUp, objParticleRoot);
		NGUITools.SetLayer(instantiatedObj, objParticleRoot.layer);
		Vector3 pos = instantiatedObj.transform.localPosition;
		pos.y = -70.0f;
		pos.z = -200.0f;
		instantiatedObj.transform.localPosition = pos;

		TweenNull tweenNull = instantiatedObj.GetComponent<TweenNull>();

		if (tweenNull == null)
		{
			OnEvolveComplete();
		}
		else
		{
			EventDelegate.Add(tweenNull.onFinished, OnEvolveComplete, true);
		}
	}

	/// <summary>
	/// Reloads the model so it plays the attack animation once for the new rarity.
	/// </summary>
	private void OnEvolveComplete()
	{
		petAnimation = PET_ANIMATION.ATTACK;
		UpdatePet3D();
		isShowPetRareUpResult = true;
	}

	private void OpenPetDialogue(PET_TALK petTalkType)
	{
		foreach (Transform child in objParticleRoot.transform)
		{
			Destroy(child.gameObject);
		}
		NGUITools.SetActive(objPetDialogue, true);
		labelPetDialogue.text = GetPetDialogue(petTalkType);
	}

	private void OpenRewardUI()
	{
		NGUITools.SetActive(objPetDialogue, false);
		labelPetDialogue.text = string.Empty;
		NGUITools.SetActive(screenBtn.gameObject, false);
		if ((ModuleBase<GuildPetModule>.Instance.PetRewardsList != null) && (ModuleBase<GuildPetModule>.Instance.PetRewardsList.Count > 0))
		{
			ModuleBase<GetItemModule>.Instance.AddData(ModuleBase<GuildPetModule>.Instance.PetRewardsList);
			ModuleBase<GuildPetModule>.Instance.ResetPetRewards();
		}
		ResetAllBool();
	}

	private void ResetAllBool()
	{
		isShowFeedResult = false;
		isShowPetLVUpResult = false;
		isShowPetRareUpResult = false;
		isShowPetDialogueResult = false;
		isShowRewardUI = false;
		bSkipTween = false;
	}

	/// <summary>
	/// Treats the slider as an on/off switch for the pet the player follows. Turning it on for a
	/// new pet sends the selection, plays the attack animation and a voice line, and opens the
	/// start dialogue. Turning it off clears the choice only when this pet is the chosen one or
	/// none is chosen.
	/// </summary>
	private void SelectPetChanged()
	{
		if (currentPet == null)
		{
			return;
		}
		if (sliderPetBool.value == 1.0f)
		{
			//===屏蔽滑動開關的點擊傳遞====================
			if (UICamera.currentTouch != null)
			{
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
				UICamera.currentTouch.dragged = null;
				UICamera.currentTouch.pressed = null;
			}
			// No request is sent again for the pet that is already chosen.
			if (currentPet.GuildPetData.m_ConstdataID == ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet)
			{
				return;
			}
			NGUITools.SetActive(screenBtn.gameObject, true);
			ModuleBase<GuildPetModule>.Instance.SelectGuildPet(currentPet.GuildPetData.m_ConstdataID);
			actorLoader.CurrentAnimate = ActorAnimation.ATK;
			PlayPetCV();
			// 開門錢對話
			OpenPetDialogue(PET_TALK.START);
			isShowSelectResult = true;
		}
		else
		{
			//===屏蔽滑動開關的點擊傳遞====================
			if (UICamera.currentTouch != null)
			{
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
				UICamera.currentTouch.dragged = null;
				UICamera.currentTouch.pressed = null;
			}
			if (currentPet.GuildPetData.m_ConstdataID != ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet
				&& ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet != 0)
			{
				return;
			}
			// 不選這隻
			ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet = 0;
			ModuleBase<GuildPetModule>.Instance.GetGuildPetPlayerChoose();
		}
	}

	private void PlayPetCV()
	{
		DNMTools.StopVoice();
		// Random.Range(0, 2) returns 0 or 1, so each voice line has an even chance.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			DNMTools.PlayVoice(currentPet.BaseCardData.Data.s_VOICE_1);
		}
		else
		{
			DNMTools.PlayVoice(currentPet.BaseCardData.Data.s_VOICE_2);
		}
	}

	#region 換神獸
	/// <summary>
	/// Relies on UpdateBtn having disabled Next on the last pet; the index advances before the
	/// module's remembered index is updated.
	/// </summary>
	private void NextBtnClickHandler(GameObject go)
	{
		currentPet = listGuildPetItemList[currentPetIndex + 1];
		currentPetIndex++;
		ModuleBase<GuildPetModule>.Instance.SelectedPetIndex = currentPetIndex;
		UpdateGuildPetInfoUI();
		ResetMaterial();
		ResetCostGold();
		UpdateBtn();
		PlaySmokeParticle();
	}

	private void PrevBtnClickHandler(GameObject go)
	{
		currentPet = listGuildPetItemList[currentPetIndex - 1];
		currentPetIndex--;
		ModuleBase<GuildPetModule>.Instance.SelectedPetIndex = currentPetIndex;
		UpdateGuildPetInfoUI();
		ResetMaterial();
		ResetCostGold();
		UpdateBtn();
		PlaySmokeParticle();
	}

	/// <summary>
	/// Plays the switch smoke on the particle root in front of the UI, at the same depth as the
	/// other effects.
	/// </summary>
	private void PlaySmokeParticle()
	{
		GameObject fxPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(SWITCH_PET_NAME));
		objSmoke = DNMTools.ClonePrefabToParent(fxPrefab, objParticleRoot);
		NGUITools.SetLayer(objSmoke, objParticleRoot.layer);
		Vector3 pos = objSmoke.transform.localPosition;
		pos.z = -100.0f;
		objSmoke.transform.localPosition = pos;
	}

	private void UpdateBtn()
	{
		NextBtn.isEnabled = !IsEnd;
		PrevBtn.isEnabled = !IsTop;
	}
	#endregion

	/// <summary>
	/// Starts two loads at once: the pet model and a second asset batch. If a batch is still
	/// running, its handlers are detached and it is unloaded before restarting. Both loads report
	/// to CheckLoadCompleted, which closes the loading page only when both are done, in whichever
	/// order they finish.
	/// </summary>
	private void UpdatePet3D()
	{
		actorLoader.Load(currentPet.BaseCardData, false, LoadActorEndHandler);

		if (assetLoader.IsRunning)
		{
			assetLoader.OnComplete -= LoadAssetEndHandler;
			assetLoader.OnError -= LoadAssetErrorHandler;
			assetLoader.UnloadAndStop(false);
		}

		assetLoader.OnComplete += LoadAssetEndHandler;
		assetLoader.OnError += LoadAssetErrorHandler;
		assetLoader.Start(2);
	}

	private void LoadActorEndHandler(Actor3DLoader target)
	{
		// A pending ATTACK request is used once and reset, so later reloads return to the ready
		// pose.
		if (petAnimation == PET_ANIMATION.AWAIT)
		{
			actorLoader.CurrentAnimate = ActorAnimation.RDY;
		}
		else
		{
			actorLoader.CurrentAnimate = ActorAnimation.ATK;
			petAnimation = PET_ANIMATION.AWAIT;
		}

		// 反轉模型方向至正常方向
		if (actorLoader.Content != null)
		{
			Vector3 rot = actorLoader.Content.transform.localEulerAngles;
			rot.y = ConstantActorYAngle;
			actorLoader.Content.transform.localEulerAngles = rot;
			ChangePetColor();
		}

		CheckLoadCompleted();
	}

	/// <summary>
	/// Locked pets get the darker tint; it requires a loaded model, which LoadActorEndHandler
	/// checks before calling.
	/// </summary>
	public void ChangePetColor()
	{
		if (currentPet.GuildPetData.m_Lock)
		{
			actorLoader.Content.ReplaceColor(new Color(0.2f, 0.2f, 0.2f));
		}
		else
		{
			actorLoader.Content.ReplaceColor(new Color(0.5f, 0.5f, 0.5f));
		}
	}

	private void LoadAssetEndHandler()
	{
		assetLoader.OnComplete -= LoadAssetEndHandler;
		assetLoader.OnError -= LoadAssetErrorHandler;
		CheckLoadCompleted();
	}

	/// <summary>
	/// A failed batch is stopped and then treated as finished so the loading page can still close.
	/// </summary>
	private void LoadAssetErrorHandler(string path, string error)
	{
		assetLoader.Stop();
		LoadAssetEndHandler();
	}

	private void CheckLoadCompleted()
	{
		if (!actorLoader.IsDone ||
		    !assetLoader.IsDone)
		{
			return;
		}

		Singleton<UIManager>.Instance.Close(UIName.Loading);
	}

	private void OnGuildHallClick(GameObject a_gameObject)
	{
		Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildHall);
	}

	private void OnGuildTalentClick(GameObject a_gameObject)
	{
		Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildTalent);
	}

	private void OnGuildWarClick(GameObject a_gameObject)
	{
		ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWar);
	}

	/// <summary>
	/// Shown or hidden on every battle-time update and tick, following the module's isInBattleRound
	/// flag.
	/// </summary>
	void UpdateNotifyIsInBattle()
	{
		if (ModuleBase<GuildWarModule>.Instance.isInBattleRound)
		{
			NGUITools.SetActive(notifyMarkInBattleRound.gameObject, true);
			notifyMarkInBattleRound.Show((int)NotifyMarkType.Normal);
		}
		else
		{
			notifyMarkInBattleRound.Stop();
			NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);
		}
	}

}
