/*
 * Defines the int-valued result codes a server reply carries, grouped by feature into numeric
 * blocks and followed by alias names for existing codes. Three new codes, 4397 to 4399, are also
 * declared among those aliases. Most blocks put successes at a round base and errors fifty above
 * it, as with 600 for entering a battle and 650 onward for its failures. Some blocks count errors
 * from base plus one instead, so a code's meaning comes from its name rather than from one numeric
 * rule. Because many names share a value, turning a code back into text may give any of its names.
 */
namespace DivinaMProtocol {
  public enum Response_Result
  {
    /// <summary>
    /// Default is the zero value, so an unset or default-initialized Response_Result reads as
    /// Default, not as any success or error. Codes 1 to 13 that follow sit under no feature
    /// heading.
    /// </summary>
    Default = 0,
    //系統錯誤
    err_DBConnection = 1,  
    err_DBQuery = 2,
    err_InvalidToken = 3,
    err_ServerNotReady = 4,  
    err_InvalidRequireData = 5,  
    err_CanNotGetPlayerData = 6,
    err_InvalidVersion = 7, 
    err_PreviousProcessing = 8, //避免短時間內重復的功能
    err_ServerTimeInCompatible = 9,   
    err_TooFast = 10,   
    err_NullResponse = 11,   
    err_CommandException = 12,
    err_ForbitAccount = 13,           //停權

    //登入
    success_CreateNewAccount = 100,   //登入成功 :
    success_LoginToLoginServer = 101,     //登入成功 :
    /// <summary>
    /// Login successes are 100 and 101 and its failures start at 150, with 151 covering
    /// maintenance.
    /// </summary>
    err_Password_Invalid = 150,         //密碼不正確

    err_ServerInMaintenance = 151,

    /// <summary>
    /// 170 to 184 form a separate account-transfer sub-block, with successes at 170 and 171 and
    /// errors from 180, including 184 for an account that already holds a character.
    /// </summary>
    success_SetInheritAccount = 170,   //設定接受遊戲帳號
    success_Inherit = 171,  //遊戲帳號接受;
    err_PreviousInheritExist = 180,        //已有轉移資料存在
    err_PasswordIncorrect = 181,        //密碼不正確
    err_Expired = 182,        //時間不準
    err_PasswordConfirm = 183,        //密碼不一致
	err_AccountAlreadyHadChar = 184,  //帳號已有角色資料			
    /// <summary>
    /// 200 and 201 are login outcomes placed at the base of the next hundred, before the character
    /// heading; 202 follows as the character-info success.
    /// </summary>
    success_NewPlayer = 200, //新角色
    success_LoginToGameServer = 201, //回傳玩家常用資訊

    //角色相關 
    success_GetPlayerInfo = 202,
    
    /// <summary>
    /// Results mix within 300 to 306: 306 is a success after the errors 301 to 305, so a range test
    /// such as value &gt;= 301 would treat it as an error.
    /// </summary>
    success_PlayerCreated = 300,          //角色創建成功
    err_PlayerCreated_CardNotFound = 301, //角色創建失敗，目標卡牌不存在    
    err_PlayerCreated_InvalidName = 302,  //角色創建失敗，非法的名稱    
    err_PlayerAlreadyExist = 303,         //角色已存在
    err_ActivationCodeNoExist = 304,      //兌換碼不存在
    err_ActivationCodeUsed = 305,         //兌換碼已被領取
    success_ActivationCodeOK = 306,       //兌換碼有效
    /// <summary>
    /// Equipment uses 400 for success and 450 to 456 for errors, the base-plus-fifty pattern that
    /// 500/550, 600/650 and 700/750 repeat.
    /// </summary>
    success_Equip = 400,  //能否裝備
    err_previousCardUnequip = 450,    
    err_previousItemUnbind = 451,  
    err_ItemOrCardNotExist = 452,  //物品卡片不存在
    err_Equip = 453,  //不能裝備
    err_InvalidEquipmentType = 454, //錯誤的裝備位置
    err_LevelNotEnought = 455, //裝備等級不夠
    err_InvalidRoleType = 456, //錯誤的職業裝備
    success_Upgrade = 500, //升級成功
    err_NotEnoughtGold = 550, //升級沒有足夠金幣
    err_NotEnoughtLevel = 551, //升級等級不夠
    err_MaximumLevel = 552, //已達最高等級
    err_NotEnoughItem = 553, //升級沒有足夠材料
    //關卡相關

    success_EnterBattleScene = 600,  //關卡開始
    err_AP_Inadequate = 650,  //AP不足
    err_LV_Invalid = 651,  //等級不足
    err_Progress_Invalid = 652,  //未解鎖
    err_DailyAllowance = 653,  //超過今日挑戰上限
    err_Battle_ItemCapacityFull = 654,  //道具欄滿
    err_Battle_CardCapacityFull = 655,  // 卡片欄滿
    err_ActivityClosed = 656,  // 活動尚未開啟
    success_RemoveReward = 700, //生存時間單次獎勵已領取
    success_ExchangeReward = 701, //兌換獎勵成功
    err_RewardNotExistOrTimeInvalid = 750,  //生存時間獎勵單次有效時間過期
    err_DeleteUsedItem = 751,  //使用過的道具不能刪除
    err_InvalidSurvivalScore = 752,  //超出預期分數
    //隨身道具相關
    success_PocketItemList = 800, //取得隨身道具編號成功
    /// <summary>
    /// 800 and 801 are both successes and 802 is the only error here; 900 follows as a lone success
    /// for pocket settings.
    /// </summary>
    success_NoPocketList = 801, //沒有推薦道具
    err_PocketItemNotFound = 802, //隨身道具不存在

    success_PocketSettingChanged = 900,

    //基地相關
    success_House = 1000,
    /// <summary>
    /// House errors skip 1052 and 1053, which name no member, so Enum.IsDefined returns false for
    /// them and ToString prints the bare number.
    /// </summary>
    err_House = 1050,

    err_House_CostNotEnough = 1051, // 營業費用不夠
    err_House_CardNotFound = 1054, // 格子上找不到卡牌
    err_House_LeaderIsEmpty = 1055, // 男爵不在了
    //背包相關

    success_ItemList = 1200,
    err_InvalidItemBag = 1250,

    //鑄造屋相關
    success_CraftItem = 1300, //鍛造成功
    /// <summary>
    /// 1301 names a failed craft yet has the success_ prefix and sits below the 1350 error range,
    /// so neither the name prefix nor the value range alone marks it as a failure.
    /// </summary>
    success_CraftItemFail = 1301,//鍛造失敗
    success_CraftItem_Special = 1302, //鍛造道具特效
    err_InvalidCraftLv = 1350, //鍛造師等級不夠
    err_NotEnoughCraftGold = 1351, //鍛造費用不夠
    err_NotEnoughCraftItem = 1352, //鍛造材料不夠

    //商城相關
    success_Sell = 1400, //販賣成功
    err_SellItem = 1450,  //怪怪不能賣

    //卡片相關
    success_Card = 1500,  //卡片更新
    /// <summary>
    /// Card errors run without gaps from 1550 to 1562; 1559 to 1562 each name a state the card is
    /// currently in.
    /// </summary>
    err_Card = 1550,       //卡片錯誤的操作
    err_Card_Delete = 1551,       //卡片不能刪除
    err_Card_CardInParty = 1552,
    err_Card_CardNotFound = 1553,
    err_Card_MoneyNotEnough = 1554,
    err_Card_GradeMaterialNotEnough = 1555,
    err_Card_CardGradeIsMax = 1556,
    err_Card_GradeTargetNotFound = 1557, //找不到要強化的目標道具
    err_Card_CardLevelIsMax = 1558,
    err_Card_Exploring = 1559,           //狀態錯誤，卡片正在探索中
    err_Card_Harvesting = 1560,          //狀態錯誤，卡片正在收穫中
    err_Card_Agent = 1561,          //狀態錯誤，卡片正在自律中
    err_Card_Cheer = 1562,          //狀態錯誤，卡片正在應援中

    //好友相關
    success_SocialPlayerExist = 1700, //您已經有這個玩家
    success_SocialBeFriend = 1701, //對方申請成為好友
    success_SocialDeleteFriend = 1702, //刪除好友成功
    success_SocialConfirmFriendApply = 1703, //接受好友邀請
    success_SocialRejectFriendApply = 1704, //拒絕好友邀請
    success_ComradeSelectList = 1705, //戰友列表
    success_SocialFriendStatus = 1706, //好友狀態
    success_SocialFriendList = 1707, //好友列表
	success_SocialSetInviter = 1708,	//設定邀請碼成功
	success_SetAgent = 1709, //設定自律卡
    /// <summary>
    /// Social errors run from 1750 to 1769 except 1753, which is unassigned.
    /// </summary>
    err_SocialPlayerNonExistent = 1750, //存在玩家錯誤，玩家不存在
    err_SocialPlayerIsFriend = 1751, //此玩家已經是好友
    err_SocialMyFriendListFull = 1752, //我的列表已滿
    err_SocialPlayerFriendListFull = 1754, // 對方好友列表已滿
    err_SocialDelereFriend = 1755, //玩家不是好友，不能刪除
    err_SocialAlreadyApply = 1756, //已經申請
    err_SocialFriendStatus = 1757, //好友狀態錯誤請求
    err_SocialNoFriend = 1758, // 沒有好友
    err_SocialNoApply = 1759, // 沒有好友申請
    err_SocialBeFriend = 1760, //加好友失敗
    err_SocialSearchFriend = 1761, //搜尋好友失敗
    err_SocialConfirmFriend = 1762, //加好友失敗
    err_SocialRejectFriend = 1763, //拒絕好友失敗
    err_SocialSelf = 1764,	//	對自己執行不可以的動作
    err_SocialSetInviter = 1765, //設定邀請碼失敗
    err_TheSameAgentUID = 1766, //設定一樣自律卡，指定失敗
    err_NotExistAgent = 1767, //所設定的自律卡不存在
	err_SocialAlreadyInvited = 1768, //不可邀請被我邀請過的人
	err_InviterAlreadySetted = 1769, //輸入過邀請碼了


    //成就相關
    success_AchievementClaim = 1800, //成就領取
    success_AchievementTotalClaim = 1801, //全部成就領取
    err_AchievementNotExist = 1850, //想完成的成就不存在
    err_AchievementAlreadyFinished = 1851, //成就已完成
    err_DoNotFinishrequireAchievement = 1852, //成就前置任務未完成
    err_ConditionCheckFail = 1853, //條件檢核出錯:CheckCondition
    err_InvalidStageType = 1854, //不合法之關卡類型
    err_InvalidAchievementType = 1855, //不合法之成就類型
    err_ExchangeRewardFail = 1856, //獎勵發放出錯:ExchangeReward
    err_AssistAchievementClose = 1857, //與我相關的結義成就w未開啟
    err_NoAchievementsFinished = 1858, //持有成就皆未達成


    //消耗
    success_deduct = 1900,
    success_ChargeVerify = 1901,
    /// <summary>
    /// Consumption errors begin at 1951, not at the block base plus fifty.
    /// </summary>
    err_InvalidConsumptionType = 1951, //不合法的消耗類型
    err_NotEnoughDiamond = 1952, //鑽石不夠
    err_ReachLimit = 1953, //已達上限
    err_Consume_GoodsNotFound = 1956,//物品不存在
    err_IAP_ALREADY = 1957,  // 收到重複學費收據
    err_InvalidReceipt = 1958,  // 無效之收據
    err_ConsumeBattleNotStart = 1959,//關卡未開始
    /// <summary>
    /// Declared after 1959 but valued 1954; every member of this enum has an explicit value, so
    /// moving a declaration never renumbers anything. 1955 stays unassigned.
    /// </summary>
    err_ReachConsumptionLimit = 1954, //已達此activity消耗上限
    err_BiliUO_ChargeVerifyRetry = 1960,//bilibili 充值認證重試
    err_BiliUO_ChargeVerifyFail = 1961,	//bilibili 充值認證失敗
    err_ChargeVerifyFail = 1962,	//充值認證失敗
    err_AddedServiceAlreadyBought = 1963,	//已購買該增值服務
    err_AddedServiceNotExist = 1964,	//增值服務不存在

    //圖鑑
    success_GalleryUpdate = 2000, //圖鑑更敦成功
    /// <summary>
    /// 2001 is a success even though it reports that no gallery update was due, so a success name
    /// does not by itself mean data changed.
    /// </summary>
    success_GalleryNoNeedUpdate = 2001, //圖鑑不到可更頓的條件
    success_Materialize = 2002, //角色幻影化
    err_FragmentNotEnough = 2050, //角色幻影化碎片不足
    err_InvalidGalleryID = 2051, //角色幻影化，不合法的圖鑑ID
    err_NotEnoughMoney = 2052, //角色幻影化，玩家錢不夠

    //卡池
    success_Gacha = 2100, //卡池抽卡
    success_Gacha_NotNeedToUpgradeInfo = 2101,//卡池更新
    err_Gacha = 2150,
    err_Gacha_CoinNotEnough = 2151, //卡池硬幣不夠
    err_GachaCoupon_NotEnough = 2152, //卡池抽卡券不夠
    err_AssistGacha_Close = 2153, //合作活動關卡未開啟
    //排行榜
    success_MatchList = 2200,
    success_PermitPVPStart = 2201,
    err_ChallengePointNotEnough = 2250,
    err_InvalidRival = 2251,
    err_InvalidmyPVPRankTime = 2252,
    err_InvalidMatchReq = 2253,
    err_PlayerLevelTooLow = 2254,
    err_SeasonNotStartYet = 2255,
    err_InvalidExchangeDay = 2256,

    //設定
    success_ChangeName = 2300, //變更名稱成功
    success_ChangeNote = 2301, //變更留言
    err_TheSameName = 2350, //變更同樣的名稱不允許
    err_ChangeNote = 2351, //變更留言錯誤，已超過變更次數

    //信箱
    success_GetMailList = 2400, //取的需求
    success_RetrieveMail = 2401, //領取附加道具
    /// <summary>
    /// Success_DeleteMail begins with a capital S, and 2800 is spelled succes_WorldTree, so a
    /// case-sensitive check for the "success_" prefix on member names matches neither.
    /// </summary>
    Success_DeleteMail = 2402, //刪除成功
    err_InvalidMailOrOwner = 2450, //不合法的信件(不存在或不屬於本玩家的信箱領取附加道具)

    //序號兌換
    success_SerialNumber = 2500, //序號兌換成功
    err_SerialNumberNotExist = 2550, //序號不存在
    err_SerialNumberExpired = 2551, //序號已過期
    err_SerialNumberAlreadyUsed = 2552, //序號已使用過
    err_SerialNumberSameActivity = 2553, //不能兌換同一個活動所屬之不同序號
	//推播
    success_Push = 2600,	//觸發推播成功
    /// <summary>
    /// From here several blocks place their first error right after the success code, as at 2601,
    /// 2801, 3001, 3101, 3401 and 3501, rather than fifty above it.
    /// </summary>
    err_RegisterDeviceToken = 2601,	//ID註冊失敗

    //單機突襲
    success_SuddenEvent = 2700,	//請求觸發突發事件是否可以成功
    err_EventNotExist = 2750,	//事件不存在
    err_EventType = 2751,	//錯誤的事件類型

	//世界樹
	succes_WorldTree = 2800, //請求採集世界樹結果
    err_WorldTree_Harvested = 2801, //該卡片已採集世界樹
    err_WorldTree_DiamondNotEnough = 2802, //不具備採集世界樹之鑽石
    err_WorldTree_GroupIsMax = 2803, //專武結晶強化等級已達到最大值
    err_WorldTree_CardNotFound = 2804, //世界樹採集，不合法的卡片
    err_WorldTree_LevelNotEnough = 2805, //世界樹之卡片等級不夠
    err_WorldTree_SkillNotFound = 2806, //指定之卡片擁有的技能不存在，或找不到指定之技能ID
    err_WorldTree_GroupInvalid = 2807, //指定之卡片，於世界樹可養成的技能群中沒有其他技能
	
	//卡片強化
    success_Enhance = 2900, //卡片強化
    /// <summary>
    /// 2901 and 2902 are extra success codes, so a successful enhance reply can carry any value
    /// from 2900 to 2902; errors stay at 2950 to 2956.
    /// </summary>
    success_Big_Enhance = 2901,
    success_Super_Enhance = 2902,
    err_EnhanceCardNotExist = 2950, //作為強化素材之卡片不存在
    err_EnhanceDeleteItem = 2951, //作為強化素材之卡片已被丟棄或使用
    err_EnhanceData = 2952, //作為強化素材之卡片提供之資訊有誤
    err_EnhanceCardLvNotEnough = 2953, //強化指定卡片之等級不夠
    err_EnhanceGoldNotEnough = 2954, //強化指定卡片之金錢不夠
	err_EnhanceUpdate = 2955, //強化指定卡片之強化等級不為資料庫儲存後之等級
	err_EnhanceMaxReached = 2956, //強化指定卡片之強化等級已達最大值

	//領土
	success_Territory = 3000, //領土:前往指定等級可以收穫指定成功
	err_Territory_CannotHarvest = 3001, //領土:目標等級不可採集
	err_Territory_ItemCapacityFull = 3002, //領土:道具數量已達上限
	err_Territory_TutorialNotFound = 3003, //領土:指定之前導任務不存在
	
	//天賦
	success_Talent = 3100, //天賦:專精此天賦成功
	err_Talent_Exist = 3101, //天賦:指定之天賦專精等級已為上限
	err_Talent_Not_Avaiable = 3102, //天賦:目前天賦格子無法專精
	err_Talent_PointNotEnough = 3103, //天賦:領導者技能點數不足
	err_Talent_LevelNotEnough = 3104, //天賦:領導者等級不足
	err_Talent_DiamondNotEnough = 3105, //天賦:鑽石不足
	err_Talent_NotHasTalent = 3106, //天賦:玩家未擁有指定之天賦
	
	//共鬥
	success_GetBattleList = 3200, //共鬥:取得可請求戰再現之關卡戰鬥ID清單
	success_AssistBattleStart = 3201, //共鬥:請求戰再現之開始成功
	success_AssistBattleEnd = 3202, //共鬥:請求戰再現之結束成功
	success_FinderRetrieve = 3203,	//共鬥:請求贊助者發現
	success_HelpSent = 3204,	//共鬥:求助送出啦
	success_Giveup = 3205,	//共鬥:放棄討伐了
	/// <summary>
	/// The {0}, {1} and {2} in these comments are only text. An enum value carries no arguments, so
	/// any details they mention would have to travel beside the code.
	/// </summary>
	err_AssistHelp_InvalidAssister = 3250, //共鬥:指定之贊助者發生錯誤，請求戰再現請提供自己以外之有效玩家，提供之資訊為({0}:{1}:{2})
	err_AssistHelp_AlreadyAssigned = 3251, //共鬥:玩家當前為求助狀態，請提供有效之共鬥關卡戰鬥ID，提供之資訊為({0}:{1})
	err_AssistHelp_BattleNotExist = 3252, //共鬥:戰鬥不存在，提供之玩家不曾進行該關卡戰鬥，提供之資訊為({0}:{1})
	err_AssistHelp_NoActivity = 3253, //共鬥:本關卡之系列活動尚未開啟
	err_AssistBattle_BattleNotExist = 3254, //共鬥:查無此戰鬥，請重新確認戰鬥是否存在，提供之資訊為({0})
	err_AssistRetrieve_BattleNotExist = 3255, //共鬥:查無此戰鬥，請重新確認戰鬥是否存在，提供之資訊為({0})
	err_AssistRetrieve_NotFinishedYet = 3256, //共鬥:戰鬥未完成，尚取得玩家倒地狀態，提供之資訊為({0})
	err_AssistRetrieve_BossDead = 3257, //共鬥:BOSS已經被打倒了，確認是BOSS倒地時，提供之戰鬥資訊為({0}:{1})
	
	//blacksmith
	success_AutoEquipItems = 3300,
	/// <summary>
	/// These mostly mirror the equip errors 452 and 454 to 456 under an err_Auto_ prefix, but they
	/// are distinct values, so handling one set does not cover the other.
	/// </summary>
	err_Auto_ItemOrCardNotExist = 3350,  //物品卡片不存在
    err_Auto_AlreadyMountedBySomeone = 3351,  //物品已被編隊中的人所獲得
    err_Auto_InvalidEquipmentType = 3352, //錯誤的裝備位置
    err_Auto_LevelNotEnought = 3353, //裝備等級不夠
    err_Auto_InvalidRoleType = 3354, //錯誤的職業裝備
	
	//觀察指南進度
	success_Tutorial = 3400, //觀察指南進度:成功紀錄指定之觀察指南進度
	err_Tutorial_NotFound = 3401, //觀察指南進度:指定之觀察指南進度不存在
	err_Tutorial_Invalid = 3402, //觀察指南進度:指定之觀察指南進度不合法
	err_Tutorial_Executing = 3403, //觀察指南進度:指定之觀察指南進度不合法

	//探索
	success_ItemCanGet = 3450, //探索:查詢配置上限成功
	success_Investigate = 3451, //探索:查詢成功
	success_GetItem = 3452, //探索:寶箱獲得
	err_RewardItem_OverDue = 3461, //探索:獎勵時間已過
	err_RewardItem_NoReceive = 3462, //探索:沒有獎勵
	err_Investigate_NoGold = 3463, //探索:沒有足夠的金幣
	err_Investigate_DataError = 3464, //探索:探索資料錯誤
	err_SreachTreasurePointNotEnough = 3465,//探索:尋寶次數不足
	err_GetItem_DataError = 3466,  //寶箱資料錯誤
	err_GetItem_Failed = 3467,    //其他錯



	//背包交易所
	success_Transaction = 3500, //交易成功
	err_GetTransactionData = 3501, //交易所:取得交易商品資訊錯誤
	err_ExchangedMaxTimes = 3502, //交易所:該群組已兌換過
	err_RequirementItemNotEnough = 3503, //交易所:需求道具不足
	err_UpdateGroupExchngedTimes = 3504, //交易所:更新群組兌換次數失敗

	/// <summary>
	/// 3550 stands alone for branch stages with no success partner, and nothing is assigned between
	/// it and 4000.
	/// </summary>
	err_Branch_Progress_Invalid = 3550, //分支 : 前置關卡尚未通過

	/// <summary>
	/// Friend stamina uses 4000 and 4001 for success and 4051 to 4054 for errors; 4050 is
	/// unassigned.
	/// </summary>
	success_GiveAP = 4000, //好友體力贈送成功
	success_RetrieveAP = 4001, //好友體力領取成功
	err_reachDailyGiveLimit = 4051, //超過贈送上限
	err_InvalidGiveAPList = 4052, //不合法的贈送列表
	err_APReachLimit = 4053, //體力超出上限
	err_reachDailyRetrieveLimit = 4054, //超過領取上限

	success_ActivityQuestReward = 4100, //領取成功
	err_ActivityQuestNotExist = 4150, //不合法的活動任務或已完成

	success_TransferInviteCode = 4200, //代碼轉移成功

	/// <summary>
	/// Guild successes run from 4300 to 4330 and errors from 4351 to 4396; the alias section
	/// continues the errors with 4397 to 4399.
	/// </summary>
	success_CreateGuild = 4300, //成功建立公會
	success_RecommendGuildList = 4301,
	success_GuildApply = 4302,
	success_ConfirmApply = 4303,
	success_DropOutGuild = 4304,
	success_RejectApply = 4305,
	success_GuildMemberApply = 4306,
	success_RiseGuildMemberClass = 4307,
	success_FallGuildMemberClass = 4308,
	success_GuildDisMiss = 4309,
	success_GuildLeaderChange = 4310,
	success_GuildMember = 4311,
	success_GuildPetUnLock = 4312,
	success_GuildPetFeed = 4313,
	success_GuildPetFeed_BIG = 4314,
	success_GuildPetFeed_SUPER = 4315,
	success_GuildPetSetUp = 4316,
	success_GetGuildPet = 4317, 
	success_GetGuildSkillList = 4318,
	success_ClickGuildSkill = 4319,
	success_ResetGuildSkill = 4320, 
	success_CancelGuildApply = 4321,
	success_GVG_SignUp = 4322,
	success_GVG_ChooseParty = 4323,
	success_GVG_GetPartyData = 4324,
	success_GVG_GetSignUpInfo = 4325,
	success_GVG_Start = 4326,
	success_GVG_End = 4327,
	success_GVG_GetRivalGuildMember = 4328,
	success_FreeReborn = 4329,
	success_PlayerApply = 4330,

	err_CreateGuild_LevelNotNnough = 4351,
	err_CreateGuild_GoldNotNnough = 4352,
	err_CreateGuild_Name = 4353,
	err_GuildAlreadyExist = 4354,
	err_NoGuildList = 4355,
	err_GuildApplyAgain = 4356,
	err_ConfirmApply = 4357,
	err_DropOutGuildTime = 4358,
	err_RejectApply = 4359,
	err_AdjustGuildMemberClass_NotLeader = 4360,
	err_AdjustGuildMemberClass_CantOneself = 4361,
	err_AdjustGuildMemberClass_CommonCantFall = 4362,
	err_DropOutGuildRes = 4363,
	err_ConfirmApply_HasGuild = 4364,
	err_ConfirmApply_OutLimit = 4365,
	err_CancelGuildApply = 4366,
	err_GuildPetUnLock_OutLimit = 4367,
	err_GuildPet_SystemError = 4368,
	err_GuildPet_Lock = 4369,
	err_GuildPetUnLock_NotLeader = 4370,
	err_GuildPet_NotEnoughtGold = 4371,
	err_GuildPet_ItemError = 4372,
	err_GuildSkill_PointNotEnough = 4373,
	err_GuildSkill_ResetTime = 4374,
	err_GuildSkill_NoFront = 4375,
	err_GuildSkill_FrontNotEnough = 4376,
	err_GuildSkill_AddSkillError = 4377,
	err_GuildSkill_SystemError = 4378,
	err_GVG_ChooseStartTime_NotLeader = 4379,
	err_GVG_SeasonStartYet = 4380,
	err_GVG_SignUpRepeat = 4381,
	err_GVG_SystemError = 4382,
	err_GVG_InvalidmyGVGRankTime = 4383,
	err_GVG_CanNotGetGuildData = 4384,
	err_GVG_SignUpYet = 4385,
	err_GVG_FightTimeStartYet = 4386,
	err_GVG_RivalCantFight = 4387,
	err_GVG_CanNotGetPlayerData = 4388,
	err_GVG_PointNotEnough = 4389,
	err_Guild_MemberIsAlreadyDrop = 4390,
	err_Guild_CanNotGetGuildMemberData = 4391,
	err_Guild_NoAuthority = 4392,
	err_GuildSkill_FreeRebornNotEnough = 4393,
	err_GVG_Cant_Leave_Guild = 4394,
	err_GVG_SignUp_Guild_Number_Not_Enough = 4395,
	err_CreateGuild_HasApply_ = 4396,

	success_Check515 = 4400,
	err_Check515 = 4401,
    // 共鬥-戰再現
    Request_AssistBattleList = 5000, // 取得共鬥戰鬥清單

    // The client's names for the codes above.
    SUCCESS = success_LoginToLoginServer,
    /// <summary>
    /// Apart from 4397 to 4399, each name below compiles to an existing value, for example SUCCESS
    /// to 101 and _FAIL to 4, so comparing with it is the same as comparing with the member it
    /// names.
    /// </summary>
    _FAIL = err_ServerNotReady,
    _ACCOUNT_PASSWORD_WRONG = err_PasswordIncorrect,
    /// <summary>
    /// err_InvalidVersion, _GAME_VISION_NOT_MATCH and VERSION_IS_NOT_MATCH all name 7, and
    /// Enum.ToString on 7 may return any of them, so compare numeric values rather than text.
    /// </summary>
    _GAME_VISION_NOT_MATCH = err_InvalidVersion,
    VERSION_IS_NOT_MATCH = err_InvalidVersion,
    CREATE_PLAYER = success_NewPlayer,
    GAME_SERVER_CHECK_SUCCESS = success_LoginToGameServer,
    /// <summary>
    /// Success is 1800 and SUCCESS is 101. C# treats these two names as separate members, so a
    /// case-insensitive lookup by name meets two different values.
    /// </summary>
    Success = success_AchievementClaim,
    /// <summary>
    /// 1800 has four names: success_AchievementClaim, Success and the two achievement aliases here.
    /// </summary>
    SC_ACHIEVEMENT_GET_SUCCESS = success_AchievementClaim,
    ACHIEVEMENT_RESULT_SUCCESS = success_AchievementClaim,
    SC_ACHIEVEMENT_REWARD_SUCCESS = success_AchievementTotalClaim,
    GetGuildMemberData = success_GuildMember,
    GVGSignUpData = success_GVG_GetSignUpInfo,
    GVGSetPartyData = success_GVG_ChooseParty,
    GVGGetPartyData = success_GVG_GetPartyData,
    GVGSaveBattleData = success_GVG_Start,
    /// <summary>
    /// Multiple is 4327, the value of success_GVG_End; GVGWrongState below is 4389, the same value
    /// as err_GVG_PointNotEnough.
    /// </summary>
    Multiple = success_GVG_End,
    GVGMatchFailed = err_GVG_SignUp_Guild_Number_Not_Enough,
    GVGTimeMiss = err_GVG_FightTimeStartYet,
    GVGMatchChallenged = err_GVG_RivalCantFight,
    GVGWrongState = err_GVG_PointNotEnough,
    /// <summary>
    /// These three have their own numbers and extend the guild error run that ends at 4396.
    /// </summary>
    GVGPointLimit = 4397,         //公會戰本月積分已達上限
    NoPrimaryPower = 4398,        //主力隊伍為空
    GVGMatchNotFound = 4399,      //對手不存在
    /// <summary>
    /// Each underscore-number name equals the value it aliases, for example _600 is
    /// success_EnterBattleScene at 600 and _4393 is err_GuildSkill_FreeRebornNotEnough at 4393.
    /// </summary>
    _600 = success_EnterBattleScene,
    _650 = err_AP_Inadequate,
    _651 = err_LV_Invalid,
    _654 = err_Battle_ItemCapacityFull,
    _655 = err_Battle_CardCapacityFull,
    _1854 = err_InvalidStageType,
    _1900 = success_deduct,
    _2250 = err_ChallengePointNotEnough,
    _2700 = success_SuddenEvent,
    _4329 = success_FreeReborn,
    _4393 = err_GuildSkill_FreeRebornNotEnough,
  }
}
