/*
 * Keeps the client's copy of the player's guild state and wraps each guild request to the game
 * server. Every public action builds a request and sends it through GameServerService. Its
 * response callback checks a numeric result code or a non-null payload before replacing cached
 * fields such as myGuild, the member list, the applicant list and the list of guilds the player
 * has applied to. Many actions finish by calling GetGuildMember or GetGuildSignUpList to reload
 * lists, and both read myGuild.ID, so myGuild must be set first. GetGuildDataByIDHandler fans a
 * guild-data reply out into refresh calls on other guild modules, while m_avoidUpdateLock lets
 * GetMyGuildDataGuildWar make that handler skip replies while its own request is outstanding.
 */
using UnityEngine;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Guild;
public class GuildModule : ModuleBase<GuildModule>
{
	/// <summary>
	/// Null until the first search reply. SearchGuild treats a non-null value as a usable cache for
	/// system recommendations, and FilterAppliedGuild edits it in place.
	/// </summary>
	private List<GuildDataInfo> listSearchGuild;
	private GuildDataInfo		myGuild;
	/// <summary>
	/// Replaced as a whole by each successful member load in GetGuildMember or
	/// GetGuildWarRemainTime, so a caller holding the old reference keeps the old list.
	/// </summary>
	private List<GuildMemberData> listGuildMembers = new List<GuildMemberData>();
	
	private List<int>						 listGuildSkill = new List<int> ();
	private Dictionary<GuildSkillFunction,int> dicSkillFuncList = new Dictionary<GuildSkillFunction,int>();
	
	/// <summary>
	/// Applicants to the player's guild; GetGuildSignUpList replaces it with whatever list the
	/// server returns.
	/// </summary>
	private List<AdventurerInfo> listGuildApply = new List<AdventurerInfo>();
	
	/// <summary>
	/// Set only while GetMyGuildDataGuildWar waits for its reply. While true,
	/// GetGuildDataByIDHandler ignores every guild-data message, including those delivered through
	/// the handler registered in Initialize.
	/// </summary>
	private bool m_avoidUpdateLock = false;
	
	/// <summary>
	/// 公会搜索list
	/// </summary>
	public List<GuildDataInfo> SearchGuildlist{
		get{return listSearchGuild;}
	}
	/// <summary>
	/// 我的公会
	/// </summary>
	public GuildDataInfo MyGuild{
		get{
			return myGuild;
		}
	}
	/// <summary>
	/// 公会成员列表
	/// </summary>
	public List<GuildMemberData> GuildMembersList {
		get { 
			return listGuildMembers;
		}
	}
	/// <summary>
	/// 公会技能列表
	/// </summary>
	public List<int> GuildSkillList{
		get{ return listGuildSkill;}
	}
	/// <summary>
	/// 公会技能列表(技能,等级)
	/// </summary>
	public Dictionary<GuildSkillFunction,int> GuildSkillFuncList{
		get{ return dicSkillFuncList;}
	}
	/// <summary>
	/// 公会人数
	/// </summary>
	/// <value>The guild members number.</value>
	public int GuildMembersNumber{
		get{ 
			// Returns 0 both when the list is null and when it is empty.
			if (listGuildMembers!=null && listGuildMembers.Count>0) {
				return listGuildMembers.Count;
			}
			return 0;
		}
	}
	/// <summary>
	/// 公会容量
	/// </summary>
	/// <value>The guild members space.</value>
	public int GuildMembersSpace{
		get{ 
			// Looks up the LEVEL_DATA row for the current guild level, converted by HalfToFull
			// with argument 4, and adds the talent bonus. For example, a row value of 30 plus a
			// bonus of 5 gives 35. It reads myGuild.m_GuildLv, so a guild must be loaded.
			LEVEL_DATA level_data = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataUtil.HalfToFull(myGuild.m_GuildLv,4));
			return level_data.n_GUILD_MEMBER + ModuleBase<GuildTalentModule>.Instance.guildMemberIncreaseNum;
		}
	}

	public List<AdventurerInfo> GuildApplyList{
		get{ return listGuildApply;}
	}
	
	/// <summary>
	/// Paging counter sent with each search. It resets to 1 when the server echoes SearchTime 1 and
	/// otherwise grows by one for each non-empty result.
	/// </summary>
	private short searchTime = 1;	// 搜索公会 表示查询时间

	/// <summary>
	/// 我的公会职务
	/// </summary>
	private byte myClass;
	/// <summary>
	/// Filled by GetMyGuildClass from the member list. It stays 0 until a member load finds the
	/// player, and both IsGuildLeader and ListFilterGuildItem compare it with 3.
	/// </summary>
	public short MyClass{
		get{ return myClass;}
	}

	/// <summary>
	/// 我的玩家Code
	/// </summary>
	private int myInviteCode;
	/// <summary>
	/// Set alongside myClass to the player's own invite code once a loaded member list contains it;
	/// otherwise it keeps its previous value.
	/// </summary>
	public int MyInviteCode
	{
		get{ return myInviteCode; }
	}


	/// <summary>
	/// Fired once per batch of subscribers: GetGuildDataByIDHandler invokes it with true or false
	/// and then clears it, so listeners must subscribe again before the next guild-data reply.
	/// </summary>
	public event System.Action<bool> OnIsHaveGuild; 
	public event System.Action NotifyCountChangedEvent;
	
	public override void Startup()
	{
		
	}

	public override void Initialize()
	{
		// Routes messages of this type to GetGuildDataByIDHandler, which replaces myGuild and
		// starts the dependent reloads.
		RegisterCommandHandler<DivinaMProtocol.Guild.GetGuildDataByIDReq>(GetGuildDataByIDHandler);	// 查询公会数据可能修改了公会数据
		// GetPlayerApplyGuildList later replaces this list with the server's list of the player's
		// pending applications.
		listAppliedGuild = new List<GuildDataInfo>();
	}
	
	private void RecommendGuildListHandler(object obj){ 
    	DivinaMProtocol.Guild.RecommendGuildListRes cur_msg = obj as DivinaMProtocol.Guild.RecommendGuildListRes; 
    	if (cur_msg == null) {return;}
		
		listSearchGuild = cur_msg.listGuildList;
	}
	
	/// <summary>
	/// 打开进入公会
	/// </summary>
	/// <param name="applyResponse">回调函数</param>
	public void GetHasGuild(System.Action applyResponse=null)
	{
		// Checks with the server only when a guild with a non-zero ID is cached; otherwise the
		// callback runs at once and no request is sent.
		if (MyGuild!=null &&MyGuild.ID != 0) {
			GetGuildIDReq req = new GetGuildIDReq();
			req.GuildID = MyGuild.ID;
			Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
				if (evt.data != null && evt.data is GetGuildIDRes) { 
					GetGuildIDRes cur_msg = evt.data as GetGuildIDRes;
					// A reply GuildID of 0 is treated as no guild: all guild talents are disabled
					// and the cached guild is dropped.
					if (cur_msg.GuildID == 0)
					{
						ModuleBase<GuildTalentModule>.Instance.CleanEnabled(GuildTalentListType.TYPE_ALL);
						myGuild = null;
					}
				}
				
				// The callback runs for every reply, including one of another type or one with no
				// data, so the caller is not left waiting.
				if (applyResponse!=null)
				{
					applyResponse();
				}
				return;
			},false);
		}else if(applyResponse!=null){
			applyResponse();
		}
	}


	public void GetGuildDataByIDHandler( object data ){ 

		// Returning here discards the whole message, so data arriving while the war load runs is
		// never applied later.
		if(m_avoidUpdateLock){
			return;
		}

		if (data is GetGuildDataByIDRes) {
			GetGuildDataByIDRes resData = (GetGuildDataByIDRes)data;
			if (resData.GuildData!=null) {
				// myGuild must be assigned before the reloads below, because GetGuildMember and
				// GetGuildSignUpList read myGuild.ID when building their requests. The reloads are
				// sent together and do not wait for one another.
				myGuild = resData.GuildData;
				ModuleBase<GuildModule>.Instance.GetGuildMember(null);
				ModuleBase<GuildModule>.Instance.GetGuildSignUpList(null);
				ModuleBase<GuildPetModule>.Instance.GetGuildPet(null);
				ModuleBase<GuildTalentModule>.Instance.LoadTalentEnabled();
				// UpdateBattleTimeType runs only after LoadSignInData has finished.
				ModuleBase<GuildWarModule>.Instance.LoadSignInData(() => { ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType(); }, false, false);
				ModuleBase<GuildWarModule>.Instance.GetGuildPartyList(null);
				
				
				if (OnIsHaveGuild != null) {
					OnIsHaveGuild(true);
					OnIsHaveGuild = null;
				}
			} else {
				// With no guild data, the cached guild is cleared and the player's own pending
				// applications are fetched instead, which refills listAppliedGuild.
				myGuild = null;
				ModuleBase<GuildModule>.Instance.GetPlayerApplyGuildList(null);
				
				if (OnIsHaveGuild != null) {
					OnIsHaveGuild(false);
					OnIsHaveGuild = null;
				}
				return;
			}
			
			
			return;
		}
	}
	//更新公会本地数据
	public void GetMyGuildDataByID(){ 

		GetGuildDataByIDReq req = new GetGuildDataByIDReq();	
		// Passes GetGuildDataByIDHandler as the response callback, so the reply takes the same
		// path as registered guild-data messages and is subject to m_avoidUpdateLock.
		Singleton<GameServerService>.Instance.SendCommand(req, GetGuildDataByIDHandler, false);
	}

	public void GetMyGuildDataGuildWar(System.Action a_actionAfterLoadOver){ 
		// The lock is raised before sending and lowered in the callback, so
		// GetGuildDataByIDHandler drops everything it receives while this request is outstanding.
		// Unlike that handler, this path replaces myGuild only when data arrives, never clears it,
		// and starts no dependent reloads.
		m_avoidUpdateLock = true;
		GetGuildDataByIDReq req = new GetGuildDataByIDReq();	
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is GetGuildDataByIDRes) {
				GetGuildDataByIDRes cur_msg = evt.data as GetGuildDataByIDRes;
				if (cur_msg.GuildData!=null) {
					myGuild = cur_msg.GuildData; 	
				}
			}
			// Lowered for any reply, whatever its type, before the caller's action runs.
			m_avoidUpdateLock = false;
			if (a_actionAfterLoadOver!=null) {
				a_actionAfterLoadOver();
			}
			
			return;
		},false);
	}

	private List<GuildDataInfo> listAppliedGuild;
	/// <summary>
	/// 当前申请的公会列表
	/// </summary>
	/// <value>The applied guild list.</value>
	public List<GuildDataInfo> AppliedGuildList{
		get{ return listAppliedGuild;}
	}

	/// <summary>
	/// 最多申请公会个数
	/// </summary>
	/// <value>The limit applied guild.</value>
	public int LimitAppliedGuild{
		get{ 
			// Read from config variable 354 on every access; nothing is cached here.
			return ConstDataUtil.GetIVariable(354);
		}
	}

	/// <summary>
	/// Filters the applied guild.
	/// </summary>
	private void FilterAppliedGuild()
	{
		//刷新过滤掉已申请的公会
		if (listAppliedGuild!=null && listAppliedGuild.Count>0) {
			// Removing at i and then decrementing i makes the next pass read the element that slid
			// into slot i. Example: search [A,B,C] with applied [B]. At i=1 B matches and is
			// removed, i becomes 0, and the loop moves on to i=1, which now holds C. The inner
			// break stops after the first match because the outer element is gone.
			for (int i=0;i<listSearchGuild.Count;i++) {
				for (int j=0;j<listAppliedGuild.Count;j++) {
					if (listSearchGuild[i].ID == listAppliedGuild[j].ID) {
						listSearchGuild.RemoveAt(i);
						i--;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// 搜索公会列表
	/// </summary>
	/// <param name="guildName">公会名称</param>
	/// <param name="guildType">公会类型</param>
	/// <param name="isSystemSearch">是否系统推荐</param>
	/// <param name="applyResponse">回调函数</param>
	public void SearchGuild( string guildName , short guildType , bool isSystemSearch ,System.Action applyResponse )
	{
		// System recommendations come from the cached list while the server time is before
		// LastRecommendGuildTime and a list exists. The cache is filtered again against current
		// applications and the callback runs without a request. Name searches always go to the
		// server.
		if (isSystemSearch && ServerTime.UnixTimeStamp < ModuleBase<PlayerDataModule>.Instance.LocalData.LastRecommendGuildTime && listSearchGuild != null)
		{				
			FilterAppliedGuild();
			if(applyResponse!=null)
			{
				applyResponse();
			}
			return;
		}
		RecommendGuildListReq req = new RecommendGuildListReq();	
    	req.Name = guildName;
		req.Type = guildType;
		req.Search = isSystemSearch;
		req.SearchTime = searchTime;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is RecommendGuildListRes) { 
		    	RecommendGuildListRes cur_msg = evt.data as RecommendGuildListRes; 
		    	// Only result 4301 is handled; any other result leaves the lists unchanged and
		    	// skips the callback.
		    	if ((int)cur_msg.iResultValue == 4301) {
					// An empty result shows a message and returns before the callback, leaving
					// listSearchGuild and searchTime as they were.
					if (cur_msg.listGuildList == null || cur_msg.listGuildList.Count == 0) {
						DNMTools.ShowMessage(ConstDataUtil.GetUIText(1138));
						return;
					} else {
						if (cur_msg.SearchTime == 1) {
							searchTime = 1;
						} else {
							searchTime ++;
						}
						listSearchGuild = cur_msg.listGuildList;
						if (isSystemSearch)
						{
							// The 60 default is replaced at once by config variable 327.
							int intervalTIme	= 60;//间隔时间
							//系统推荐缓存时间
							intervalTIme = ConstDataUtil.GetIVariable(327);
							// listRecommendGuild and listSearchGuild now reference the same List,
							// so the FilterAppliedGuild call below removes applied guilds from
							// both.
							listRecommendGuild = listSearchGuild;
							// Example: with a server time of 1000 and an interval of 60, the cache
							// is valid until 1000+60=1060, and a system search before then reuses
							// it.
							ModuleBase<PlayerDataModule>.Instance.LocalData.LastRecommendGuildTime = ServerTime.UnixTimeStamp+intervalTIme;
							
							FilterAppliedGuild();
						}
					
					if(applyResponse!=null)
					{
						applyResponse();
					}
					}
		    	}
			}
			return;
		},false);
	}
	
	/// <summary>
	/// 创建公会
	/// </summary>
	/// <param name="guildName">Guild name.</param>
	/// <param name="guildType">Guild type.</param>
	/// <param name="applyResponse">Apply response.</param>
	public void CreateGuild(string guildName , short guildType ,System.Action applyResponse){
		CreateGuildReq req = new CreateGuildReq();	
    	req.Name = guildName;
		req.Type = guildType;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is CreateGuildRes) { 
		    	CreateGuildRes cur_msg = evt.data as CreateGuildRes; 
				// Each failure result shows a message, and 4353 builds its text from config
				// variables 320 and 321. None of these results invoke the callback.
				if ((int)cur_msg.iResultValue == 4351) {
					DNMTools.ShowMessage(4351);
				} else if ((int)cur_msg.iResultValue == 4352) {
					DNMTools.ShowMessage(4352);
				} else if ((int)cur_msg.iResultValue == 4353) {
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1033,ConstDataUtil.GetIVariable(320), ConstDataUtil.GetIVariable(321)));
				} else if ((int)cur_msg.iResultValue == 4354) {
					DNMTools.ShowMessage(4354);
				} else if((int)cur_msg.iResultValue == 4358){
					DNMTools.ShowMessage(4358);
				} else if ((int)cur_msg.iResultValue == 4300) {
					// On 4300 the returned guild is cached first, because GetGuildMember builds
					// its request from myGuild.ID. The callback runs only after the member list,
					// and so myClass, has loaded.
					myGuild = cur_msg.myGuild;
					ModuleBase<GuildModule>.Instance.GetGuildMember(()=>{
						if (applyResponse!=null) 
						{
							applyResponse();
						}
					});
				}
			}
			return;
		},false);
	}
	/// <summary>
	/// 申请加入公会
	/// </summary>
	/// <param name="appliedGuild">Applied guild.</param>
	/// <param name="applyResponse">Apply response.</param>
	public void ApplyGuild( GuildDataInfo appliedGuild ,System.Action applyResponse)
	{
		GuildApplyReq req = new GuildApplyReq();	
    	req.GuildID = appliedGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is GuildApplyRes) { 
		    	GuildApplyRes cur_msg = evt.data as GuildApplyRes; 
		    	// On 4302 the guild is appended locally rather than fetched again, and the list is
		    	// not checked for an entry with the same ID. 4356 shows a message; other results
		    	// do nothing and skip the callback.
		    	if ((int)cur_msg.iResultValue == 4302) {
		    		//申请成功

					if(listAppliedGuild==null){
						listAppliedGuild = new List<GuildDataInfo>();
					}
					listAppliedGuild.Add(appliedGuild);

					if(applyResponse!=null)
					{
						applyResponse();
					}
		    	} else if ((int)cur_msg.iResultValue == 4356) {
		    		//加入公会数量超上限
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1228));
		    	}
			}
			return;
		},false);
	}
	/// <summary>
	/// 取消申请加入公会
	/// </summary>
	/// <param name="appliedGuild">Applied guild.</param>
	/// <param name="applyResponse">Apply response.</param>
	public void CancleAppliedGuild( GuildDataInfo appliedGuild,System.Action applyResponse )
	{
		CancelGuildApplyReq req = new CancelGuildApplyReq();	
		// The null check runs before any use of appliedGuild.ID and returns without calling the
		// callback.
		if(appliedGuild == null)
		{
			Debug.Log("appliedGuild is null!!!");
			return;
		}

    	req.GuildID = appliedGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is CancelGuildApplyRes) { 
		    	CancelGuildApplyRes cur_msg = evt.data as CancelGuildApplyRes; 
				if (cur_msg == null)
				{
					Debug.Log("CancelGuildApplyRes = null!!!!!!!!!!!");
					return;
				}
		    	// On 4321 the first entry with a matching ID is removed. If none matches, the list
		    	// is left as is, and the callback runs in both cases.
		    	if ((int)cur_msg.iResultValue == 4321) {
		    		//申请成功
					if(listAppliedGuild!=null && listAppliedGuild.Count>0)
					{
						
						Debug.Log("for (int i = 0; i < listAppliedGuild.Count; i++): "+listAppliedGuild.Count);
						Debug.Log("appliedGuild.ID: "+appliedGuild.ID);
						for (int i = 0; i < listAppliedGuild.Count; i++) {
							Debug.Log("listAppliedGuild[i].ID:");
							Debug.Log(listAppliedGuild[i].ID);
													
							if(appliedGuild.ID==listAppliedGuild[i].ID)
							{
								try {
									listAppliedGuild.RemoveAt(i);
								} catch {
									Debug.Log("listAppliedGuild[i] is Null");
								}
								break;
							}
						}
					}

					if(applyResponse!=null)
					{
						applyResponse();
					}
		    	}else if ((int)cur_msg.iResultValue == 4366) {
		    		//减少公会数量超下限
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1229));
		    	} 
			}
			return;
		},false);
	}
	/// <summary>
	/// 编辑公会公告
	/// </summary>
	/// <param name="guildBoard">Guild board.</param>
	/// <param name="applyResponse">Apply response.</param>
	public void EditGuildBoard( string guildBoard, System.Action applyResponse)
	{
		UpdateGuildBoardByIDReq req = new UpdateGuildBoardByIDReq();	
    	req.GuildBoard = guildBoard;
		// Needs a cached guild, since its ID goes into the request. Success is judged by a
		// non-null GuildData in the reply rather than by a result code; otherwise a message built
		// with config variable 322 is shown and the callback is skipped.
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is UpdateGuildBoardByIDRes) { 
		    	UpdateGuildBoardByIDRes cur_msg = evt.data as UpdateGuildBoardByIDRes; 
				if (cur_msg.GuildData!=null) {
					myGuild = cur_msg.GuildData;
					if(applyResponse!=null)applyResponse();
				}else{
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1230,ConstDataUtil.GetIVariable(322)));
				}
			}
			return;
		},false);
	}
	/// <summary>
	/// 拉取申请公会的个数
	/// </summary>
	/// <param name="applyResponse">Apply response.</param>
	public void GetGuildSignUpList(System.Action applyResponse)
	{
		GetGuildApplyListReq req = new GetGuildApplyListReq();	
    	req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is GetGuildApplyListRes) { 
		    	GetGuildApplyListRes cur_msg = evt.data as GetGuildApplyListRes; 
				// The applicant list is replaced by the reply's list without any result-code
				// check.
				listGuildApply = cur_msg.listGuildApplyList;
				if(applyResponse!=null)applyResponse();
			}
			return;
		},false);
	}

    /// <summary>
    /// 批准申请加入公会
    /// </summary>
    /// <param name="playerID"></param>
	public void ExamineSignUp( long playerID )
	{
		ConfirmGuildApplyReq req = new ConfirmGuildApplyReq();	
		req.PlayerID = playerID;
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is ConfirmGuildApplyRes) { 
		    	ConfirmGuildApplyRes cur_msg = evt.data as ConfirmGuildApplyRes; 
				if ((int)cur_msg.iResultValue == 4364) {
					//玩家已加入别的公会
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1064));
				}else if ((int)cur_msg.iResultValue == 4365) {
					//玩家已删除申请
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1065));
				}else if ((int)cur_msg.iResultValue == 4394) {

					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1412));
				}else if ((int)cur_msg.iResultValue == 4303){
					// On 4303 both reloads start together. Only the applicant reload gates
					// reopening the guild hall page, so the page may open before the member list
					// has refreshed.
					ModuleBase<GuildModule>.Instance.GetGuildMember(null);
					ModuleBase<GuildModule>.Instance.GetGuildSignUpList(()=>{
						Singleton<UIManager>.Instance.OpenNewPage(UIName.GuildHall, null, true);
					});
				}
			}
			return;
		},false);
	}
    /// <summary>
    /// 拒绝申请加入公会
    /// </summary>
    /// <param name="playerID"></param>
	public void RejectGuildApply( long playerID )
	{
		RejectGuildApplyReq req = new RejectGuildApplyReq();	
		req.PlayerID = playerID;
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is RejectGuildApplyRes) { 
		    	RejectGuildApplyRes cur_msg = evt.data as RejectGuildApplyRes; 
				// On 4305 the applicant list is reloaded and then the UI steps back to the
				// previous page; 4359 and every other result do nothing.
				if ((int)cur_msg.iResultValue == 4305) {
					GetGuildSignUpList(()=>{
						Singleton<UIManager>.Instance.OpenPrevPage(null);
					});
					
				} else if ((int)cur_msg.iResultValue == 4359)
				{
				}
			}
			return;
		},false);
	}

	/// <summary>
	/// 获取公会人员列表
	/// </summary>
	/// <param name="applyResponse">Apply response.</param>
	public void GetGuildMember(System.Action applyResponse)
	{
		GetMyGuildMemberReq req = new GetMyGuildMemberReq();
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is GetMyGuildMemberRes) { 
		    	GetMyGuildMemberRes cur_msg = evt.data as GetMyGuildMemberRes; 
				// Only result 4311 updates state. The member list is replaced and myClass and
				// myInviteCode are recomputed from it before the callback, so callbacks can rely
				// on MyClass and IsGuildLeader being current.
				if ((int)cur_msg.iResultValue == 4311) {
					listGuildMembers = cur_msg.m_GuildMemberList;
					GetMyGuildClass();
					if (applyResponse!=null) {
						applyResponse();
					}
				}
				
			}
			return;
		},false);
	}

	/// <summary>
	/// 在成员列表里面找到自己的公会职务
	/// </summary>
	private void GetMyGuildClass()
	{
		// Finds the player by comparing invite codes with PlayerDataModule. If the player is
		// absent or the list is empty, the previous myClass and myInviteCode are kept.
		if (listGuildMembers!=null && listGuildMembers.Count>0) {
			for (int i = 0; i < listGuildMembers.Count; i++) {
				if (listGuildMembers[i].PlayerInfo.m_nInviteCode == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode) {
					myClass = listGuildMembers[i].m_Class;
					myInviteCode = listGuildMembers[i].PlayerInfo.m_nInviteCode;
					break;
				}
			}
		}
	}

	/// <summary>
	/// 退出公会
	/// </summary>
	/// <param name="applyResponse">Apply response.</param>
	public void DropOutGuild( System.Action applyResponse)
	{
		DropOutGuildReq req = new DropOutGuildReq();
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is DropOutGuildRes) { 
		    	DropOutGuildRes cur_msg = evt.data as DropOutGuildRes; 
		    	// Results 4304, 4309 and 4310 all take the same path. The cached guild is cleared,
		    	// the leave time is stored as LastGuildPenaltyTime, the territory page opens and
		    	// the callback runs.
		    	if ((int)cur_msg.iResultValue == 4304) {
		    		//退出公会成功
					myGuild = null;
					ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime = ServerTime.UnixTimeStamp;
					Singleton<UIManager>.Instance.OpenNextPage(UIName.Territory, null);
					if(applyResponse!=null)
					{
						applyResponse();
					}
		    	}else if ((int)cur_msg.iResultValue == 4309) {
					myGuild = null;
					ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime = ServerTime.UnixTimeStamp;
					Singleton<UIManager>.Instance.OpenNextPage(UIName.Territory, null);
					if(applyResponse!=null)
					{
						applyResponse();
					}
		    	}else if ((int)cur_msg.iResultValue == 4310) {
					myGuild = null;
					ModuleBase<PlayerDataModule>.Instance.LocalData.LastGuildPenaltyTime = ServerTime.UnixTimeStamp;
					Singleton<UIManager>.Instance.OpenNextPage(UIName.Territory, null);
					if(applyResponse!=null)
					{
						applyResponse();
					}
				}else if ((int)cur_msg.iResultValue == 4394) {					
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1400));					
					if(applyResponse != null)
					{
						applyResponse();
					}
				}
		    	// Logged for every reply of the expected type, whichever branch ran.
		    	Debug.Log(cur_msg.iResultValue);
			}
			return;
		},false);
	}
	/// <summary>
	/// 提升成员的职务阶级
	/// </summary>
	/// <param name="playerID">Player I.</param>
	/// <param name="applyResponse">Apply response.</param>
	public void UpGuildMemberRank(long playerID,string playerName,System.Action applyResponse)
	{
		RiseGuildMemberClassReq req = new RiseGuildMemberClassReq();	
		req.GuildID = myGuild.ID;
		req.PlayerID = playerID;
		req.PlayerName = playerName;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is RiseGuildMemberClassRes) { 
		    	RiseGuildMemberClassRes cur_msg = evt.data as RiseGuildMemberClassRes; 
		    	// On 4307 the member list is reloaded and the caller's callback is passed on, so
		    	// it runs after the new ranks have loaded. Other results are silent and skip the
		    	// callback.
		    	if ((int)cur_msg.iResultValue == 4307) {				
					ModuleBase<GuildModule>.Instance.GetGuildMember(applyResponse);
		    	}
			}
			return;
		},false);
	}
    /// <summary>
    /// 降低成员的职务阶级
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="applyResponse"></param>
	public void DownGuildMemberRank(long playerID,System.Action applyResponse)
	{
		FallGuildMemberClassReq req = new FallGuildMemberClassReq();	
		req.GuildID = myGuild.ID;
		req.PlayerID = playerID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is FallGuildMemberClassRes) { 
		    	FallGuildMemberClassRes cur_msg = evt.data as FallGuildMemberClassRes; 
		    	// Same pattern as promotion, keyed on result 4308.
		    	if ((int)cur_msg.iResultValue == 4308) {				
					ModuleBase<GuildModule>.Instance.GetGuildMember(applyResponse);
		    	}
			}
			return;
		},false);
		 
	}
    /// <summary>
    /// 将成员踢出公会
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="applyResponse"></param>
	public void ForceMemberToLeave(long playerID,System.Action applyResponse)
	{
		ForceMemberToLeaveReq req = new ForceMemberToLeaveReq();
		req.GuildID = myGuild.ID;
		req.PlayerID = playerID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is ForceMemberToLeaveRes) { 
		    	ForceMemberToLeaveRes cur_msg = evt.data as ForceMemberToLeaveRes; 
		    	// On 4304 the members are reloaded only when a callback was given. A null callback
		    	// leaves the cached list, still holding the removed player, until a later reload.
		    	if ((int)cur_msg.iResultValue == 4304) {
					if (applyResponse!=null) {
						ModuleBase<GuildModule>.Instance.GetGuildMember(applyResponse);
					}
		    	}else if((int)cur_msg.iResultValue == 4391){
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1232));
		    	}else if((int)cur_msg.iResultValue == 4390){
					//玩家已离开公会		
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1070));
				}else if((int)cur_msg.iResultValue == 4394){
					DNMTools.ShowMessage(ConstDataUtil.GetUIText(1399));
				}
			}
			return;
		},false);
	}
	/// <summary>
	/// 修改公会类型
	/// </summary>
	/// <param name="guildType">Guild type.</param>
	public void UpdateGuildTypeByID( short guildType){
		UpdateGuildTypeByIDReq req = new UpdateGuildTypeByIDReq();
		
		req.GuildID = myGuild.ID;
		req.GuildType = guildType;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is UpdateGuildTypeByIDRes) { 
		    	UpdateGuildTypeByIDRes cur_msg = evt.data as UpdateGuildTypeByIDRes; 
				// Takes the new guild data when the reply carries it. There is no callback, so
				// callers see the change only by reading MyGuild later.
				if (cur_msg.GuildData!=null) {
					myGuild = cur_msg.GuildData;				
				}
			}
			return;
		},false);
	}

	/// <summary>
	/// 过滤公会类型
	/// </summary>
	/// <returns>The filter guild item.</returns>
	public List<MenuData> ListFilterGuildItem()
	{
		// Builds the guild-type menu in one of three ways. With no guild, or while the search page
		// is current, all five types are listed in a fixed order. A member whose class is not 3
		// gets only the guild's current type, and class 3 gets the current type first, followed by
		// the other types.
		List<MenuData> menuDataList	= new List<MenuData>();
		if (myGuild != null) {
			if (UIManager.Instance.CurrentPage == UIName.GuildHallSearchGuild)
			{
				menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1045), GuildType.Peace));
				menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1046), GuildType.Novice));
				menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1047), GuildType.Intimacy));
				menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1048), GuildType.Fish));
				menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1049), GuildType.PersonalJob));
			}
			else
			{

				GuildType	filterGuildType		= (GuildType)myGuild.m_GuildType;
				if (ModuleBase<GuildModule>.Instance.MyClass != 3) {
					menuDataList.Add(new MenuData(GetGuildTypeStr((short)filterGuildType), filterGuildType));
				} else {
					List<GuildType>	filterGuilds		= new List<GuildType>();
					filterGuilds.Add(filterGuildType);
					filterGuilds.Add(GuildType.Peace);
					filterGuilds.Add(GuildType.Novice);
					filterGuilds.Add(GuildType.Intimacy);
					filterGuilds.Add(GuildType.Fish);
					filterGuilds.Add(GuildType.PersonalJob);
					// Removes the later copy of the current type. Example: current Fish gives
					// [Fish, Peace, Novice, Intimacy, Fish, PersonalJob]; i=4 matches and is
					// removed, leaving [Fish, Peace, Novice, Intimacy, PersonalJob]. A type value
					// outside the five leaves all six entries.
					for (int i=1;i<filterGuilds.Count;i++) {
						if (filterGuilds[0] == filterGuilds[i]) {
							filterGuilds.RemoveAt(i);
							break;
						}
					}
					foreach (var item in filterGuilds) {
						menuDataList.Add(new MenuData(GetGuildTypeStr((short)item), item));
					}
				}
			}
		} else {
			menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1045), GuildType.Peace));
			menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1046), GuildType.Novice));
			menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1047), GuildType.Intimacy));
			menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1048), GuildType.Fish));
			menuDataList.Add(new MenuData(ConstDataUtil.GetUIText(1049), GuildType.PersonalJob));
		}
		return menuDataList;
	}

	public string GetGuildTypeStr(short guildType)
	{
		// Maps type values 1 to 5 onto UI texts 1045 to 1049, the same texts the fixed menus use;
		// any other value falls back to text 1045.
		switch (guildType) {
		case 1:
			return ConstDataUtil.GetUIText(1045);
		case 2:
			return ConstDataUtil.GetUIText(1046);
		case 3:
			return ConstDataUtil.GetUIText(1047);
		case 4:
			return ConstDataUtil.GetUIText(1048);
		case 5:
			return ConstDataUtil.GetUIText(1049);
		default:
			return ConstDataUtil.GetUIText(1045);
		}
	}
	
	/// <summary>
	/// 是否是公会会长
	/// </summary>
	public bool IsGuildLeader{
		// Compares the class loaded by GetMyGuildClass, so it reads false until a member list
		// containing the player has loaded.
		get{ return myClass == 3;}
	}

	public GuildMemberData GetGuildMemberDataFromAdventurerInfo(AdventurerInfo info)
	{
		// Linear match on invite code that returns the first member found, or null when none
		// matches.
		foreach (var gmd in listGuildMembers) {
			if(gmd.PlayerInfo.m_nInviteCode == info.m_nInviteCode){
				return gmd;
			}
		}
		return null;
	}

	public GuildMemberData GetMyGuildMemberData()
	{
		foreach (var gmd in listGuildMembers) {
			// Same lookup, keyed on the player's own invite code from PlayerDataModule.
			if(gmd.PlayerInfo.m_nInviteCode == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode){
				return gmd;
			}
		}
		return null;
	}

	#region 获取玩家申请加入公会列表

	private List<GuildDataInfo>	listRecommendGuild;
	/// <summary>
	/// 推荐公会列表
	/// </summary>
	/// <value>The recommend guild list.</value>
	public List<GuildDataInfo> RecommendGuildList
	{
		get { return listRecommendGuild; }
	}

	public bool isEnterAppliedGuildUI = false;
	public void GetPlayerApplyGuildList(System.Action applyResponse)
	{
		PlayerApplyReq req = new PlayerApplyReq();
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is PlayerApplyRes) { 
		    	PlayerApplyRes cur_msg = evt.data as PlayerApplyRes; 
		    	if ((int)cur_msg.iResultValue == 4330) {
					// On 4330 the server list replaces listAppliedGuild outright, including any
					// entries ApplyGuild appended locally.
					listAppliedGuild = cur_msg.listGuildList;
					if (applyResponse!=null) {
						applyResponse();
					}
				}
			}
			return;
		},false);
	}
    #endregion

	#region 协议 获取公会战倒计时时间
	public void GetGuildWarRemainTime(System.Action applyResponse)
	{
		// Sends the same member request as GetGuildMember and replaces the member list, but does
		// not recompute myClass or myInviteCode.
		GetMyGuildMemberReq req = new GetMyGuildMemberReq();
		req.GuildID = myGuild.ID;
		Singleton<GameServerService>.Instance.SendCommand(req, (ServerServiceEvent evt) => {
			if (evt.data != null && evt.data is GetMyGuildMemberRes) { 
		    	GetMyGuildMemberRes cur_msg = evt.data as GetMyGuildMemberRes; 
				if ((int)cur_msg.iResultValue == 4311) {

					listGuildMembers = cur_msg.m_GuildMemberList;
					// get the guild mem data from befor mem list
					if(listGuildMembers != null && listGuildMembers.Count > 0)
					{
						for (int i = 0; i < listGuildMembers.Count; i++) {
							if (listGuildMembers[i].PlayerInfo.m_nInviteCode == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode) {
								// The player's own m_GVGTime seeds the war module's remaining
								// time. If the player is not found, InitRemainGVGTime is not
								// called.
								ModuleBase<GuildWarModule>.Instance.InitRemainGVGTime(listGuildMembers[i].m_GVGTime);
								break;
							}
						}
					}

					// When CanPlayGVGTime is zero or less, the pending navigation target is
					// cleared to None, a message is shown and the callback is skipped.
					if(ModuleBase<GuildWarModule>.Instance.CanPlayGVGTime <= 0)
					{
						ModuleBase<GuildWarModule>.Instance.pageController.nextUIName = UIName.None;
						DNMTools.ShowMessage(ConstDataUtil.GetUIText(1404));
						return;
					}

					if(applyResponse != null)
						applyResponse();
				}
			}
			return;
		},false);
	}
	#endregion
}
