/*
 * Keeps the player's branch progress in memory, built from the BRANCH constant table and then
 * merged with server data. Startup fills one dictionary keyed by branch ID with table entries at
 * progress -1. It also fills a second map from each stage ID in a branch's range to that branch's
 * ID, then asks the server for progress. Server list replies and sync notifications only overwrite
 * or raise progress on those entries, and the Check methods answer from the two maps without
 * further requests. Initialize must run before Startup, since both maps are created there.
 */
using UnityEngine;
using DivinaMProtocol;
using System;
using Galnevia.Common;
using DivinaMProtocol.Agent;
using DivinaMProtocol.Common;
using DivinaMProtocol.AgentBattle;
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol.Shop;
using DivinaMProtocol.Chat;
using DivinaMProtocol.Stage;

public class BranchModule :ModuleBase<BranchModule>
{
	/// <summary>
	/// Raised after a branch list reply that contains a list, once all its entries have been
	/// merged.
	/// </summary>
	public event Action NotifyCountChangedEvent;

	private Dictionary<int,BranchData> dicBranchData;
	/// <summary>
	/// Maps a stage ID to the ID of the branch whose stage range contains it; filled only by
	/// InitBranchData.
	/// </summary>
	private Dictionary<int,int> dicStageBranchCache;

	/// <summary>
	/// Update time from the last branch list reply; it starts at 0 and is sent with the next
	/// request.
	/// </summary>
	private int branchLastUpdateTime;

	#region Properties

	public bool NewBranchOpen
	{
		get;
		set;
	}

	public bool ReviewStory
	{
		get;
		set;
	}

	public object LastUsedBranchData
	{
		get;
		set;
	}

	#endregion

	#region Initialize

	public override void Initialize ()
	{
		dicBranchData = new Dictionary<int, BranchData>();

		dicStageBranchCache = new Dictionary<int, int>();
	}

	public bool IsInitialized
	{
		get
		{
			return dicBranchData != null;
		}
	}

	public override void Startup ()
	{
		// Table entries go in first so the server reply updates their progress rather than
		// creating entries that lack an open status.
		InitBranchData();

		GetBranchDataFromServer();
	}
	#endregion

	#region Send Ant Receive
	public  List<BranchData> GetBranchList()
	{
		List<BranchData> branchList = new List<BranchData>();
		foreach (var kv in dicBranchData)
		{
			branchList.Add(kv.Value);
		}
		
		return branchList;
	}

	/// <summary>
	/// The callback runs whenever a reply arrives, even if it is not a branch list. Branch IDs
	/// missing from the table are added with progress only, and their open status stays false.
	/// </summary>
	public void GetBranchDataFromServer(Action OnBranchDataUpdated = null)
	{
		var req = new DivinaMProtocol.Branch.BranchListReq();
		req.m_nUpdateTime = branchLastUpdateTime;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) =>
		{
			if (evt.data != null && (evt.data is DivinaMProtocol.Branch.BranchListRes))
			{
				DivinaMProtocol.Branch.BranchListRes res = evt.data as DivinaMProtocol.Branch.BranchListRes;
				if (res != null)
				{
					branchLastUpdateTime = res.m_nUpdateTime;
					if (res.m_BranchList != null)
					{
						foreach (BranchUpdateData updateData in res.m_BranchList)
						{
							if (dicBranchData.ContainsKey(updateData.m_BranchID))
							{
								dicBranchData[updateData.m_BranchID].m_Progress = updateData.m_Progress;
							}
							else
							{
								dicBranchData.Add(updateData.m_BranchID,
									new BranchData()
									{
										m_BranchID = updateData.m_BranchID,
										m_Progress = updateData.m_Progress,
									});
							}
						}

						if (this.NotifyCountChangedEvent != null)
						{
							this.NotifyCountChangedEvent();
						}
					}
				}
			}

			if (OnBranchDataUpdated != null)
			{
				OnBranchDataUpdated();
			}
		}, false);
	}

	public override void UpdateSyncData(DivinaMProtocol.GameServerRes res)
	{
		if (!IsInitialized)
			return;

		NotifyBranchInfo notifyInfo = res.BranchNotifyInfo;
		if (notifyInfo == null || notifyInfo.dicNotifyInfo == null)
			return;

		// Only one notification is handled per sync, and a branch-open entry takes precedence over
		// a stage-clear entry.
		if (notifyInfo.dicNotifyInfo.ContainsKey(NotifyBranchInfo.NotifyType.eBranchOpen.ToString()))
		{
			int iBranchId = System.Convert.ToInt32(notifyInfo.dicNotifyInfo[NotifyBranchInfo.NotifyType.eBranchOpen.ToString()]);

			if (dicBranchData.ContainsKey(iBranchId))
			{
				NewBranchOpen = dicBranchData[iBranchId].m_BranchOpenStatus;
			}
		}
		else if (notifyInfo.dicNotifyInfo.ContainsKey(NotifyBranchInfo.NotifyType.eStageClear.ToString()))
		{
			int iStageId = System.Convert.ToInt32(notifyInfo.dicNotifyInfo[NotifyBranchInfo.NotifyType.eStageClear.ToString()]);

			if (dicStageBranchCache.ContainsKey(iStageId))
			{
				if (dicBranchData.ContainsKey(dicStageBranchCache[iStageId]))
				{
					// Progress only moves forward: with progress 3, clearing stage 5 sets it to 5,
					// and a later clear of stage 2 leaves it at 5.
					if (dicBranchData[dicStageBranchCache[iStageId]].m_Progress < iStageId)
					{
						dicBranchData[dicStageBranchCache[iStageId]].m_Progress = iStageId;
					}
				}
			}
		}
	}

	public BranchData GetBranchDataById(int id)
	{
		return dicBranchData.ContainsKey(id) ? dicBranchData[id] : null;
	}

	public bool CheckBranchOpenByCardId(int id)
	{
		foreach (var kv in dicBranchData)
		{
			BRANCH bd = ConstDataReader.Instance.GetRow<BRANCH>("BRANCH", kv.Key);
			if (bd != null && bd.n_CARD_ID == id)
			{
				return kv.Value.m_Progress != 0;
			}
		}

		return false;
	}

	public bool CheckBranchOpenById(int id)
	{
		if(dicBranchData.ContainsKey(id))
		{
			return dicBranchData[id].m_Progress >= 0 && dicBranchData[id].m_BranchOpenStatus;
		}

		return false;
	}

	/// <summary>
	/// Treats progress as the highest cleared stage ID of the branch, so with progress 5, stages 3
	/// and 5 count as clear and 6 does not. Stages outside every branch range return false.
	/// </summary>
	public bool CheckStageIsClear(int stageID)
	{
		if (stageID <= 0)
			return false;

		if (dicStageBranchCache.ContainsKey(stageID)
			&& dicBranchData.ContainsKey(dicStageBranchCache[stageID]))
		{
			return dicBranchData[dicStageBranchCache[stageID]].m_Progress >= stageID;
		}

		return false;
	}

	#endregion

	#region Private Function
	/// <summary>  
	/// Init branch data from the const table.  
	/// </summary>  
	private void InitBranchData()
	{
		dicBranchData.Clear();
		dicStageBranchCache.Clear();
		DataTable tables = ConstDataReader.Instance.GetTable("BRANCH");
		if(tables == null)
		{
			Debug.Log("Load BRANCH Table Failed");
			return;
		}
		foreach(DataRow row in tables)
		{
			BRANCH data = row as BRANCH;
			if(data == null)
			{
				Debug.Log("Load BRANCH Data Row Failed");
				return;
			}
			
			BranchData bd = new BranchData();
			bd.m_BranchID = data.n_ID;
			bd.m_Progress = -1;
			bd.m_BranchOpenStatus = data.n_STAGE_BEGIN == 0 ? false : true;
			dicBranchData.Add(bd.m_BranchID, bd);

			// A branch whose end is not above its begin adds no stages, for example begin 4 and
			// end 4. With begin 3 and end 5, stages 3, 4 and 5 map to the branch. Ranges of
			// different branches must not produce the same key, since Dictionary.Add throws on a
			// duplicate.
			if (data.n_STAGE_BEGIN != 0 && data.n_STAGE_END > data.n_STAGE_BEGIN)
			{
				for (int j = data.n_STAGE_BEGIN; j <= data.n_STAGE_END; j++)
				{
					dicStageBranchCache.Add(j % 100000, data.n_ID);
				}
			}
		}
	}
	#endregion

}

public class BranchStageItem
{
	public int StageID;
	public bool Opened;
	public bool AllowReplayMode;
	
	public BranchStageItem(int stageID)
	{
		StageID = stageID;
	}
}

public class BranchData
{
	public int m_BranchID;
	public bool m_BranchOpenStatus;
	public int m_Progress = -1;
}
