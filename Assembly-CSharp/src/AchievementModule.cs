/*
 * Keeps the client's view of achievements: a cache of achievement rules built from constant table
 * 19 at Startup, the player's achievement entries keyed by ID string, and counter values keyed by
 * counter group. Server list, counter, sync and DB responses replace or patch these dictionaries
 * and raise NotifyCountChangedEvent. Status queries combine a cache entry with player data through
 * one shared AchievementChecker passed to AchievementUtility.IsAchieved. Startup must run before
 * any status query, because GetAchievementStatus reads the cache with the dictionary indexer.
 * Newly completed IDs are compared with a list saved in local player data to fill the notification
 * list.
 */
#region Namespaces

using System;
using System.Collections.Generic;

using DArchTemp;

using DivinaMProtocol;
using DivinaMProtocol.Achievement;
using DivinaMProtocol.Common;
using Galnevia.Common;

using UnityEngine;

#endregion

public class AchievementModule : ModuleBase<AchievementModule>, INotifyCounter {
	#region Member fields

	/// <summary>
	/// Rule data keyed by achievement ID, filled in Startup; the reward fields can later be
	/// overwritten by UpdateAchievementDataDBHandler.
	/// </summary>
	private Dictionary<int, AchievementCacheData> dicCacheAchievement             = new Dictionary<int, AchievementCacheData>();
	/// <summary>
	/// Player entries keyed by the decimal ID string; list responses replace the whole dictionary,
	/// and UpdateSyncData patches it.
	/// </summary>
	private Dictionary<string, AchievementInfo>   dicPlayerAchievement            = new Dictionary<string, AchievementInfo>();
	/// <summary>
	/// Counter values keyed by counter group ID as a string; GetAchievementCountByCounterID and
	/// GetActivityPoint read from it.
	/// </summary>
	private Dictionary<string, int>               dicPlayerAchievementCounter     = new Dictionary<string, int>();
	/// <summary>
	/// Achievement IDs waiting to be shown as newly done; NotifyAchievementDone keeps it free of
	/// duplicates.
	/// </summary>
	private List<int>                             listAchievementNotify = new List<int>();

	/// <summary>
	/// One checker reused by every GetAchievementStatus call; all of its fields are reassigned on
	/// each call, so no result depends on an earlier call.
	/// </summary>
	private static AchievementChecker staticChecker = new AchievementChecker();

	#endregion

	#region Constructors and Destructors

	public AchievementModule() { }

	#endregion

	#region Public Events

	/// <summary>
	/// Invoked at the end of UpdateAchievementNotify, after the notify list has been filled.
	/// </summary>
	public Action AchievementNotify;

	public event Action NotifyCountChangedEvent;

	/// <summary>
	/// Raised only by UpdateSyncData, and only when the response carried achievement or counter
	/// deltas; it fires before NotifyCountChangedEvent.
	/// </summary>
	public event Action OnSyncDataFinished;

	#endregion

	#region Public Properties

	/// <summary>
	/// Returns the live dictionary, not a copy. Handlers assign new instances, so a caller holding
	/// an old reference will not see later replacements.
	/// </summary>
	public Dictionary<string, AchievementInfo> AchievementData {
		get { return this.dicPlayerAchievement; }
	}

	public Dictionary<string, int> AchievementCounterData {
		get { return this.dicPlayerAchievementCounter; }
	}

	public int NotifyCount {
		get { return 0; }
	}

	#endregion

	#region Methods

	public override void Initialize() { }

	/// <summary>
	/// Registers response handlers for these request types, then rebuilds the rule cache from the
	/// table.
	/// </summary>
	public override void Startup() {
		this.RegisterCommandHandler<AchievementListReq>(this.AchievementListHandler);
		this.RegisterCommandHandler<AchievementCounterReq>(this.AchievementCounterHandler);
		this.RegisterCommandHandler<AchievementClaimActivityReq>(
			this.AchievementClaimActivityHandler);
		this.RegisterCommandHandler<AchievementClaimReq>(this.AchievementClaimHandler);
		this.RegisterCommandHandler<AchievementDataDBReq>(this.UpdateAchievementDataDBHandler);

		var dt = ConstDataUtil.DataReader.GetTable(19);
		// The clear lets a second Startup call rebuild the cache without duplicate-key failures in
		// Add below.
		this.dicCacheAchievement.Clear();
		foreach (ACHIEVEMENT temp in dt) {
			AchievementCacheData achievement = new AchievementCacheData();
			achievement.ID              = temp.n_ID;
			achievement.m_AchievementType = (Int16)temp.n_CONDITION_TYPE;
			achievement.m_Reset           = (Int16)temp.n_RESET;
			achievement.m_RewardType      = (Int16)temp.n_ITEMTYPE;
			achievement.m_RewardParam1    = temp.n_QUANTITY;
			achievement.m_RewardParam2    = (Int16)temp.n_QUANTITY2;
			achievement.m_Preposition     = temp.n_PREPOSITION;
			achievement.m_Count           = temp.n_COUNT;
			achievement.m_CountID         = temp.n_COUNT_GROUP;
			achievement.m_Display         = (Int16)temp.n_DISPLAY;

			// The six MUSTBE and VALUE columns become parallel lists, so slot i pairs mustbe[i]
			// with value[i]; MAX_CONDITION must not exceed six, or the indexing throws.
			var mustbe = new List<int>() {
				temp.n_MUSTBE_1,
				temp.n_MUSTBE_2,
				temp.n_MUSTBE_3,
				temp.n_MUSTBE_4,
				temp.n_MUSTBE_5,
				temp.n_MUSTBE_6
			};
			var value = new List<int>() {
				temp.n_VALUE_1,
				temp.n_VALUE_2,
				temp.n_VALUE_3,
				temp.n_VALUE_4,
				temp.n_VALUE_5,
				temp.n_VALUE_6
			};
			// Condition indexes are 1-based, and a condition type of 0 marks an empty slot that is
			// dropped. For example, MUSTBE_1=3 with MUSTBE_2=0 and MUSTBE_3=5 gives two conditions
			// with indexes 1 and 3.
			for (int i = 0; i < AchievementUtility.MAX_CONDITION; ++i) {
				AchievementCondition condition = new AchievementCondition();
				condition.m_Index     = Convert.ToInt16((i + 1));
				condition.m_Condition = Convert.ToInt16(mustbe[i]);
				condition.m_Value     = value[i];

				if (condition.m_Condition != 0) {
					achievement.listCondition.Add(condition);
				}
			}

			// A duplicate ID in the table makes Add throw and stops the rebuild.
			this.dicCacheAchievement.Add(achievement.ID, achievement);
		}

		// Hands the same dictionary instance to AchievementUtility, so later changes to entries
		// are visible there as well.
		AchievementUtility.SetCacheData(this.dicCacheAchievement);
	}

	void AchievementClaimHandler(object obj) {
		AchievementClaimRes res = (AchievementClaimRes)obj;
		// Only failures are acted on, by showing the result code through PopupError; success does
		// nothing in this handler.
		if ((int)res.iResultValue == (Int32)Response_Result.Success) { } else {
			this.PopupError(res.iResultValue);
		}
	}

	void AchievementClaimActivityHandler(object obj) {
		AchievementClaimActivityRes res = (AchievementClaimActivityRes)obj;
		if ((int)res.iResultValue == (Int32)Response_Result.Success) { } else {
			this.PopupError(res.iResultValue);
		}
	}

	public int GetAchievementCountByCounterID(int id) {
		// Counters are keyed by string, so the int is converted; a group that is absent reads as
		// zero.
		if (this.dicPlayerAchievementCounter.ContainsKey(id.ToString())) {
			return this.dicPlayerAchievementCounter[id.ToString()];
		}
		return 0;
	}

	/// <summary>
	/// Daily-reset entries are collected first and removed afterwards, because removing inside the
	/// foreach would invalidate the enumerator. A fresh list request is then queued, with
	/// AchievementListHandler as its callback.
	/// </summary>
	public override void PassDay() {
		List<string> listErase = new List<string>();

		foreach (var item in this.dicPlayerAchievement) {
			// Rows missing from the table resolve to BYTIME in GetAchieveResetType, so those
			// entries survive the day change.
			var resetType = this.GetAchieveResetType(item.Value.m_iAchievementID);

			if (resetType == AchievementResetType.DAILY) {
				listErase.Add(item.Key);
			}
		}

		foreach (var key in listErase) {
			this.dicPlayerAchievement.Remove(key);
		}

		Singleton<GameServerService>.Instance.AddTemparoryCommand(
			new AchievementListReq(), this.AchievementListHandler, true);
	}

	public void AchievementListHandler(object obj) {
		// A null response or one of another type is ignored. A valid one replaces the whole
		// dictionary, raises the change event, then recomputes notifications.
		AchievementListRes res = obj as AchievementListRes;

		if (res == null) { return; }

		this.dicPlayerAchievement = res.dicAchievement;

		if (this.NotifyCountChangedEvent != null) {
			this.NotifyCountChangedEvent();
		}

		this.UpdateAchievementNotify();
	}

	public void AchievementCounterHandler(object obj) {
		// Same pattern as the list handler: the whole counter dictionary is swapped in, and no
		// notification recompute follows.
		AchievementCounterRes res = obj as AchievementCounterRes;

		if (res == null) {
			return;
		}

		this.dicPlayerAchievementCounter = res.m_dicAchievementCounter;

		if (this.NotifyCountChangedEvent != null) {
			this.NotifyCountChangedEvent();
		}
	}

	public void UpdateAchievementFromIntegratePlayerExtendInfo(
		Dictionary<string, AchievementInfo> dicAchievement) {
		// A null argument leaves the current data untouched and raises no event.
		if (null != dicAchievement) {
			this.dicPlayerAchievement = dicAchievement;

			if (this.NotifyCountChangedEvent != null) {
				this.NotifyCountChangedEvent();
			}
		}
	}

	public void UpdateAchievementCounterFromIntegratePlayerExtendInfo(
		Dictionary<string, int> dicAchievementCounter) {
		if (null != dicAchievementCounter) {
			this.dicPlayerAchievementCounter = dicAchievementCounter;

			if (this.NotifyCountChangedEvent != null) {
				this.NotifyCountChangedEvent();
			}
		}
	}

	public override void UpdateSyncData(
		global::DivinaMProtocol.GameServerRes res) {
		// Each outer key is an achievement ID as a string; each inner key is a NotifyType name and
		// its value an int.
		var resAchievement = res.AchievementNotifyInfo;
		bool haveUpdated   = false;
		if (resAchievement != null
		    && resAchievement.dicMultipleNotifyInfo != null) {
			haveUpdated = true;
			foreach (
				var item in resAchievement.dicMultipleNotifyInfo) {
				int id;
				// Keys that are not numeric are logged and skipped, and the remaining entries are
				// still processed.
				if (!int.TryParse(item.Key, out id)) {
					Debug.LogWarning(
						"Sync achievement data fail, can't convert id");
					continue;
				} else {
					foreach (var notify in
						item.Value.dicNotifyInfo) {
						// Enum.Parse throws on an unknown type name, which aborts the rest of the
						// sync and skips the events.
						var type =
							(NotifyAchievementInfo.NotifyType)
							(System.Int16)
							Enum.Parse(
								typeof(
									NotifyAchievementInfo
									       .NotifyType),
								notify.Key);
						switch (type) {
							// ADD applies only when the value equals the outer ID and no entry
							// exists yet. Key "105" with ADD=105 creates entry "105" holding only
							// its ID; ADD=106 under key "105" is ignored.
							case NotifyAchievementInfo.
								     NotifyType.ADD:
								if (!this
								         .dicPlayerAchievement
								         .ContainsKey(
									         notify.Value
									               .ToString())
								    && id == notify.Value) {
									AchievementInfo achi =
										new
											AchievementInfo();
									achi.m_iAchievementID =
										id;
									this
										.dicPlayerAchievement
										.Add(
											id
												.ToString(),
											achi);
								}
								break;
							// DELETE follows the same rule: the value must equal the outer ID, and
							// the entry must exist.
							case
								NotifyAchievementInfo
									.NotifyType.DELETE:
								if (this.dicPlayerAchievement
								        .ContainsKey(
									        id.ToString())
								    && id == notify.Value) {
									this.dicPlayerAchievement
									    .Remove(
										    id.ToString());
								}
								break;
							// MODIFY stores the value as the entry's status. The Int16 cast keeps
							// only the low 16 bits of larger values.
							case
								NotifyAchievementInfo
									.NotifyType.MODIFY:
								if (this.dicPlayerAchievement
								        .ContainsKey(
									        id.ToString())) {
									AchievementInfo entry =
										null;
									this.dicPlayerAchievement
									    .TryGetValue(
										    id
											    .ToString(),
										    out entry);
									if (entry != null) {
										entry.m_iStatus =
											(Int16)
											notify
												.Value;
									}
								}
								break;
						}
					}
				}
			}
		}

		// Counter deltas follow the same key format. ADD starts a counter at 0, MODIFY only
		// updates existing keys (so a MODIFY that arrives before its ADD is lost), and other types
		// are ignored.
		var resCounterAchievement = res.AchievementCounterNotifyInfo;
		if (resCounterAchievement != null
		    && resCounterAchievement.dicMultipleNotifyInfo != null) {
			haveUpdated = true;
			foreach (
				var item in resCounterAchievement
				            .dicMultipleNotifyInfo) {
				int id;
				if (!int.TryParse(item.Key, out id)) {
					Debug.LogWarning(
						"Sync achievement data fail, can't convert id");
					continue;
				} else {
					foreach (var notify in
						item.Value.dicNotifyInfo) {
						// Logs every counter delta as its type name and value.
						Debug.Log(notify.Key + " " +
						          notify.Value);
						var type =
							(NotifyAchievementCounter
							      .NotifyType)
							(System.Int16)
							Enum.Parse(
								typeof(
									NotifyAchievementCounter
									       .NotifyType),
								notify.Key);
						switch (type) {
							case
								NotifyAchievementCounter
									.NotifyType.ADD:
								if (!this
								         .dicPlayerAchievementCounter
								         .ContainsKey(
									         notify.Value
									               .ToString())
								    && id == notify.Value) {
									this
										.dicPlayerAchievementCounter
										.Add(
											id
												.ToString(),
											0);
								}
								break;
							case
								NotifyAchievementCounter
									.NotifyType.MODIFY:
								if (this.dicPlayerAchievementCounter
								        .ContainsKey(
									        id.ToString())) {
									this.dicPlayerAchievementCounter
									        [id.ToString()] =
										notify.Value;
								}
								break;
						}
					}
				}
			}
		}

		// Events fire whenever either section was present, even if no entry actually changed.
		if (!haveUpdated) { return; }

		if (null != this.OnSyncDataFinished) {
			this.OnSyncDataFinished();
		}

		if (this.NotifyCountChangedEvent != null) {
			this.NotifyCountChangedEvent();
		}
	}

	/// <summary>
	/// Returns false without sending anything when the exchange check fails; checkAvaiable=false
	/// skips that check. True means only that the request was sent, and the server result reaches
	/// retrieveResponse later.
	/// </summary>
	public bool RetrieveAchievementReward(
		ACHIEVEMENT achievement,
		Action<ACHIEVEMENT, Response_Result> retrieveResponse,
		bool checkAvaiable = true) {
		if (checkAvaiable
		    && !DNMTools.CheckExcnangeValueAvaiable(
			    (ExchangeType)(Byte)achievement.n_ITEMTYPE,
			    achievement.n_QUANTITY)) { return false; }

		// The two assist condition types are claimed through the activity claim request; every
		// other type goes through the normal claim request.
		if (
			achievement.n_CONDITION_TYPE ==
			(Int16)AchievementType.ASSIST_FREE_DRAW_COUNT ||
			achievement.n_CONDITION_TYPE ==
			(Int16)AchievementType.ASSIST_FINISH_ACTIVITIES) {
			AchievementClaimActivityReq request =
				new AchievementClaimActivityReq();
			request.m_iAchievementID = achievement.n_ID;
			Singleton<GameServerService>.Instance.SendCommand(
				request, (evt) => {
					           var serverAnswer =
						           evt.data as
							           AchievementClaimActivityRes;
					           // The callback is skipped when the response is not the expected
					           // type or when no callback was given.
					           if (serverAnswer
						               != null &&
					               retrieveResponse !=
					               null) {
						           retrieveResponse(
							           achievement,
							           serverAnswer
								           .iResultValue);
					           }
				           }, false);
		} else {
			AchievementClaimReq request = new AchievementClaimReq();
			request.m_iAchievementID = achievement.n_ID;
			Singleton<GameServerService>.Instance.SendCommand(
				request, (evt) => {
					           var serverAnswer =
						           evt.data as
							           AchievementClaimRes;
					           if (serverAnswer
						               != null &&
					               retrieveResponse !=
					               null) {
						           retrieveResponse(
							           achievement,
							           serverAnswer
								           .iResultValue);
					           }
				           }, false);
		}

		return true;
	}

	/// <summary>
	/// Claims all eligible rewards in one request; the callback receives the list of claimed IDs
	/// with the result code.
	/// </summary>
	public bool RetrieveAchievementReward(
		Action<List<int>, Response_Result> retrieveResponse) {
		AchievementTotalClaimReq request = new AchievementTotalClaimReq();
		Singleton<GameServerService>.Instance.SendCommand(
			request, (evt) => {
				           var serverAnswer =
					           evt.data as
						           AchievementTotalClaimRes;
				           if (serverAnswer != null &&
				               retrieveResponse != null) {
					           retrieveResponse(
						           serverAnswer
							           .listAchievementID,
						           serverAnswer
							           .iResultValue);
				           }
			           }, false);

		return true;
	}

	/// <summary>
	/// The ID is passed through FullToHalf before the row lookup. The cached reward fields, which
	/// may hold server overrides, are then written into the returned row.
	/// </summary>
	public ACHIEVEMENT GetAchievementData(Int32 AchieveID) {
		// cache資料
		AchieveID =
			ConstDataUtil
				.FullToHalf(
					AchieveID);
		ACHIEVEMENT achievement =
			ConstDataUtil.GetRowData<ACHIEVEMENT>(
				ConstDataTables.ACHIEVEMENT, AchieveID);

		if (achievement != null) {
			var cache = ModuleBase<AchievementModule>.Instance
			                                         .GetAchievementCache(
				                                         achievement
					                                         .n_ID);
			if (cache != null) {
				achievement.n_ITEMTYPE = cache.m_RewardType;
				achievement.n_QUANTITY = cache.m_RewardParam1;
				achievement.n_QUANTITY2 = cache.m_RewardParam2;
			}
		}

		return achievement;
	}

	/// <summary>
	/// Rows missing from the table are treated as BYTIME.
	/// </summary>
	private AchievementResetType GetAchieveResetType(Int32 AchieveID) {
		ACHIEVEMENT achievement =
			ConstDataUtil.GetRowData<ACHIEVEMENT>(
				ConstDataTables.ACHIEVEMENT, AchieveID);
		if (achievement == null) {
			return AchievementResetType.BYTIME;
		}
		return (AchievementResetType)achievement.n_RESET;
	}

	/// <summary>
	/// Returns true at the first achievement of any listed type whose status is ALREADY_DONE; a
	/// null or empty argument gives false.
	/// </summary>
	public bool HasAchievedReward(params AchievementType[] types) {
		if (types == null) {
			return false;
		}

		foreach (var type in types) {
			var dt =
				this.GetSpecifyAchievement(
					type);
			foreach (var achievementData in dt) {
				AchievementUtility
					.AchievementStatus status =
					ModuleBase<AchievementModule>
						.Instance
						.GetAchievementStatus
						(
						achievementData);

				if (status ==
				    AchievementUtility.AchievementStatus
				                      .ALREADY_DONE) {
					return true;
				}
			}
		}

		return false;
	}

	public AchievementUtility.AchievementStatus GetAchievementStatus(
		ACHIEVEMENT data) {
		// The indexer throws KeyNotFoundException for an ID that is not cached, so the null check
		// only covers null values stored in the cache.
		var achievement = this.dicCacheAchievement[data.n_ID];
		if (achievement == null) {
			return AchievementUtility.AchievementStatus.NOT_DONE;
		}

		AchievementChecker checker = staticChecker;
		checker.playerInfo = ModuleBase<PlayerDataModule>
			.Instance.PlayerInfoData;
		checker.playerPVPInfo = ModuleBase<PlayerDataModule>
			.Instance.PlayerPVPInfoData;
		checker.dicAchievedAchievement = this.AchievementData;
		// The first condition's value is looked up as a stage ID, so every cached achievement
		// checked here must have at least one condition.
		checker.stageType = this.GetStageType(
			achievement.listCondition[0].m_Value);
		checker.playerLevel = ConstDataUtil.GetPlayerLevel(
			ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);
		checker.currentTime = ServerTime.Date;
		checker.vipLevel = ModuleBase<PlayerDataModule>.Instance.VIPLevel;
		checker.dicAchievementCounter = this.AchievementCounterData;
		checker.activityPoint = this.GetActivityPoint();
		checker.assistConstDataID =
			ModuleBase<AssistModule>.Instance.GetActiveActivityID();
		checker.gvgDailyFight = ModuleBase<PlayerDataModule>.Instance
		                                                    .PlayerGVGInfoData
		                                                    .m_DailyFight;
		checker.gvgDailyWin = ModuleBase<PlayerDataModule>.Instance
		                                                  .PlayerGVGInfoData
		                                                  .m_DailyWin;
		return AchievementUtility.IsAchieved(achievement, checker);
	}

	/// <summary>
	/// Returns 0 when the stage row is not found.
	/// </summary>
	private int GetStageType(int stageid) {
		STAGE stage = ConstDataUtil.GetRowData<STAGE>(
			ConstDataTables.STAGE, stageid);
		if (stage == null) {
			return 0;
		}
		return stage.n_TYPE;
	}

	/// <summary>
	/// Filters table rows by condition type, then overlays the cached reward fields so that server
	/// overrides are reflected.
	/// </summary>
	public List<ACHIEVEMENT> GetSpecifyAchievement(
		AchievementType type) {
		DataTable dtAchievement =
			ConstDataReader.Instance
			               .GetTable(19);
		List<ACHIEVEMENT> listAchievement = new List<ACHIEVEMENT>();
		foreach (ACHIEVEMENT data in dtAchievement) {
			if (data.n_CONDITION_TYPE == (int)type) {
				listAchievement.Add(data);
			}
		}

		foreach (var data in listAchievement) {
			var cache = ModuleBase<AchievementModule>.Instance
			                                         .GetAchievementCache(
				                                         data
					                                         .n_ID);
			if (cache != null) {
				data.n_ITEMTYPE = cache.m_RewardType;
				data.n_QUANTITY = cache.m_RewardParam1;
				data.n_QUANTITY2 = cache.m_RewardParam2;
			}
		}

		return listAchievement;
	}

	/// <summary>
	/// Same as the type filter, but a row must also belong to the given counter group.
	/// </summary>
	public List<ACHIEVEMENT> GetSpecifyAchievement(
		AchievementType type, int group) {
		DataTable dtAchievement =
			ConstDataReader.Instance
			               .GetTable(19);
		List<ACHIEVEMENT> listAchievement = new List<ACHIEVEMENT>();
		foreach (ACHIEVEMENT data in dtAchievement) {
			if (data.n_CONDITION_TYPE == (int)type &&
			    data.n_COUNT_GROUP == group) {
				listAchievement.Add(data);
			}
		}

		foreach (var data in listAchievement) {
			var cache = ModuleBase<AchievementModule>.Instance
			                                         .GetAchievementCache(
				                                         data
					                                         .n_ID);
			if (cache != null) {
				data.n_ITEMTYPE = cache.m_RewardType;
				data.n_QUANTITY = cache.m_RewardParam1;
				data.n_QUANTITY2 = cache.m_RewardParam2;
			}
		}

		return listAchievement;
	}

	/// <summary>
	/// Filters on counter group only, then overlays the cached rewards.
	/// </summary>
	public List<ACHIEVEMENT> GetSpecifyAchievement(int group) {
		DataTable dtAchievement =
			ConstDataReader.Instance
			               .GetTable(19);
		List<ACHIEVEMENT> listAchievement = new List<ACHIEVEMENT>();
		foreach (ACHIEVEMENT data in dtAchievement) {
			if (data.n_COUNT_GROUP == group) {
				listAchievement.Add(data);
			}
		}

		foreach (var data in listAchievement) {
			var cache = ModuleBase<AchievementModule>.Instance
			                                         .GetAchievementCache(
				                                         data
					                                         .n_ID);
			if (cache != null) {
				data.n_ITEMTYPE = cache.m_RewardType;
				data.n_QUANTITY = cache.m_RewardParam1;
				data.n_QUANTITY2 = cache.m_RewardParam2;
			}
		}

		return listAchievement;
	}

	/// <summary>
	/// Selects rows by display type and overlays the cached rewards.
	/// </summary>
	public List<ACHIEVEMENT> GetAchievemetByDisplayType(
		DisplayType displayType) {
		DataTable dtAchievement =
			ConstDataReader.Instance
			               .GetTable(19);
		List<ACHIEVEMENT> listAchievement = new List<ACHIEVEMENT>();
		foreach (ACHIEVEMENT data in dtAchievement) {
			if (data.n_DISPLAY == (int)displayType) {
				listAchievement.Add(data);
			}
		}

		foreach (var data in listAchievement) {
			var cache = ModuleBase<AchievementModule>.Instance
			                                         .GetAchievementCache(
				                                         data
					                                         .n_ID);
			if (cache != null) {
				data.n_ITEMTYPE = cache.m_RewardType;
				data.n_QUANTITY = cache.m_RewardParam1;
				data.n_QUANTITY2 = cache.m_RewardParam2;
			}
		}

		return listAchievement;
	}

	/// <summary>
	/// Selects VIP-condition rows whose first value equals the level, overlaying the cached rewards
	/// as each row is added.
	/// </summary>
	public List<ACHIEVEMENT> GetVIPAchievement(int vipLevel) {
		List<ACHIEVEMENT> listAchievement = new List<ACHIEVEMENT>();
		DataTable dtAchievement =
			ConstDataReader.Instance
			               .GetTable(19);

		foreach (ACHIEVEMENT achieve in dtAchievement) {
			if (achieve.n_CONDITION_TYPE == (int)AchievementType.VIP &&
			    achieve.n_VALUE_1 == vipLevel) {
				var cache = ModuleBase<AchievementModule>.Instance
				                                         .GetAchievementCache(
					                                         achieve
						                                         .n_ID);
				if (cache != null) {
					achieve.n_ITEMTYPE = cache.m_RewardType;
					achieve.n_QUANTITY = cache.m_RewardParam1;
					achieve.n_QUANTITY2 = cache.m_RewardParam2;
				}

				listAchievement.Add(achieve);
			}
		}

		return listAchievement;
	}

	/// <summary>
	/// Returns an empty string when no tip row exists for the ID.
	/// </summary>
	public string GetAchievementText(int achievementID) {
		ACHIEVEMENT_TIP data = ConstDataUtil.GetRowData<ACHIEVEMENT_TIP>(
			ConstDataTables.ACHIEVEMENT_TIP, achievementID);
		if (data == null) {
			return string.Empty;
		}
		return data.s_NAME;
	}

	/// <summary>
	/// Counts completed achievements. It skips rows with the DAILY display value or either of the
	/// two values after it, skips rows of other condition types when nAchievementType is nonzero,
	/// and, when eliminateHideItem is set, skips display 4 and above. The elapsed time is logged.
	/// </summary>
	public int GetAbletoRetrieveAchievement(
		bool eliminateHideItem = false, int nAchievementType = 0) {
		int AbletoRetrieveAchievementCount = 0;

		DataTable dtConst =
			ConstDataReader.Instance.GetTable("ACHIEVEMENT");
		DateTime dtStart = DateTime.Now;
		foreach (ACHIEVEMENT data in dtConst) {
			if (data == null) {
				continue;
			}

			if (data.n_DISPLAY == (int)DisplayType.DAILY || data.n_DISPLAY
			    == ((int)DisplayType.DAILY) + 1
			    || data.n_DISPLAY == ((int)DisplayType.DAILY) + 2) {
				continue;
			}

			if (nAchievementType != 0 && data.n_CONDITION_TYPE != nAchievementType) {
				continue;
			}

			if (eliminateHideItem && data.n_DISPLAY >= 4) {
				continue;
			}

			AchievementUtility.AchievementStatus status =
				GetAchievementStatus(data);
			if (status == AchievementUtility.AchievementStatus.ALREADY_DONE) {
				AbletoRetrieveAchievementCount++;
			}
		}
		double ramain = (DateTime.Now - dtStart).TotalMilliseconds;
		Debug.Log("GetAbletoRetrieveAchievement Count Time = " +
		          ramain.ToString() + " ms");

		return AbletoRetrieveAchievementCount;
	}

	/// <summary>
	/// Sums RewardParam1 over daily-display entries whose counter has reached m_Count. With m_Count
	/// 5 and RewardParam1 10, a counter of 7 adds 10 and a counter of 4 adds nothing; a missing
	/// counter also adds nothing.
	/// </summary>
	public int GetActivityPoint() {
		int point = 0;
		foreach (var n in this.dicCacheAchievement) {
			if (n.Value.m_Display != (Int16)DisplayType.DAILY) {
				continue;
			}

			int counter = 0;
			if (this.AchievementCounterData.TryGetValue(
					n.Value.m_CountID.ToString(),
					out counter)) {
				if (counter >= n.Value.m_Count) {
					point += n.Value.m_RewardParam1;
				}
			}
		}

		return point;
	}

	/// <summary>
	/// Returns null for IDs not in the cache.
	/// </summary>
	public AchievementCacheData GetAchievementCache(int AchievementID) {
		AchievementCacheData cache = null;
		if (this.dicCacheAchievement.TryGetValue(AchievementID,
			    out cache)) {
			return cache;
		}
		return null;
	}

	void UpdateAchievementDataDBHandler(object obj) {
		AchievementDataDBRes res = obj as AchievementDataDBRes;

		if (res == null) {
			return;
		}

		// An empty list logs a warning and returns without republishing the cache.
		if (res.listAchievementDataCache.Count <= 0) {
			Debug.LogWarning(
				"listAchievementDataCache is Empty!!!");
			return;
		}

		// Null entries and unknown IDs are skipped; matching entries get their three reward fields
		// replaced, and the cache is then handed to AchievementUtility again.
		foreach (AchievementDataDBCache cache in
			res.listAchievementDataCache) {
			if (cache == null) {
				continue;
			}

			var achievement = GetAchievementCache(cache.ConstDataID);
			if (achievement != null) {
				achievement.m_RewardType = cache.m_RewardType;
				achievement.m_RewardParam1 = cache.m_RewardParam1;
				achievement.m_RewardParam2 = cache.m_RewardParam2;
			}
		}

		AchievementUtility.SetCacheData(this.dicCacheAchievement);
	}

	public void NotifyAchievementDone(int achievementID) {
		// The Contains check keeps each ID at most once, so RemoveNotifyAchievement clears it
		// fully.
		if (!this.listAchievementNotify.Contains(achievementID)) {
			this.listAchievementNotify.Add(achievementID);
		}
	}

	public System.Collections.Generic.List<int> GetAchievementNotify {
		get { return this.listAchievementNotify; }
	}

	public void RemoveNotifyAchievement(int achievementID) {
		if (this.listAchievementNotify.Contains(achievementID)) {
			this.listAchievementNotify.Remove(achievementID);
		}
	}

	public void ClearAchievementNotify() {
		this.listAchievementNotify.Clear();
	}

	/// <summary>
	/// Lists the IDs of completed achievements, considering only rows whose n_VISIBLE_CHECK is
	/// nonzero; a nonzero nAchievementType restricts the rows to that condition type.
	/// </summary>
	public List<int> GetAchievedAchievementList(int nAchievementType = 0) {
		List<int> achievementList = new List<int>();
		DataTable dtConst =
			ConstDataReader.Instance.GetTable("ACHIEVEMENT");
		foreach (ACHIEVEMENT data in dtConst) {
			if (data == null || data.n_VISIBLE_CHECK == 0) {
				continue;
			}

			if (nAchievementType != 0 &&
			    data.n_CONDITION_TYPE != nAchievementType) {
				continue;
			}

			AchievementUtility.AchievementStatus status =
				this.GetAchievementStatus(data);
			if (status ==
			    AchievementUtility.AchievementStatus.ALREADY_DONE) {
				achievementList.Add(data.n_ID);
			}
		}
		return achievementList;
	}

	/// <summary>
	/// Queues an ID for notification when the saved list is null or does not contain it. The saved
	/// list is then replaced by the current one and persisted, so an ID is announced again only
	/// after it drops out and later returns.
	/// </summary>
	public void UpdateAchievementNotify() {
		var achievements = this.GetAchievedAchievementList();
		foreach (var id in achievements) {
			if (
				ModuleBase<PlayerDataModule>.Instance.LocalData
				                            .AchievementList
				                            == null
				|| !ModuleBase<PlayerDataModule>.Instance.LocalData
				                                .AchievementList
				                                .Contains(id)) {
				this.NotifyAchievementDone(id);
			}
		}
		ModuleBase<PlayerDataModule>.Instance.LocalData.AchievementList =
			achievements;
		ModuleBase<PlayerDataModule>.Instance.SaveLocalData();
		if (this.AchievementNotify != null) {
			this.AchievementNotify();
		}
	}

	#endregion
}
