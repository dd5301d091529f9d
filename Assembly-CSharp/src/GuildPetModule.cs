/*
 * Keeps the client copy of the current guild's pets and sends requests to the game server to
 * fetch, unlock, feed and select them. GetGuildPet replaces the whole pet list, runs the caller's
 * callback, asks for the player's chosen pet and then recounts unlocked pets. The other replies
 * patch single entries in that list by matching m_ConstdataID, so the list must be fetched first.
 * The chosen pet's skill is worked out from the GUILD_PET and GUILD_PET_SKILL tables and exposed
 * through ListPetSkillID, while feed rewards are kept in PetRewardsList for display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Galnevia.Common;
using DivinaMProtocol;
using DivinaMProtocol.GuildPet;
using DivinaMProtocol.Common;

public class GuildPetModule : ModuleBase<GuildPetModule> {
	
	/// <summary>
	/// Raised after a successful feed with 1 for a normal feed, 2 for the BIG result and 3 for the
	/// SUPER result.
	/// </summary>
	public event System.Action<byte> OnPetEnhanceComplete;
	
	private List<GuildPetData> listGuildPets;
	
	//玩家选择的公会宠物
	private int myPetID;
	public List<GuildPetData> GuildPetsList
	{
		get{
			return listGuildPets;
		}
	}
	
	public int MyPetID
	{
		get{
			return myPetID;
		}
	}
	
	//公会宠物提供的技能列表
	private List<int> listPetSkillID;
	public List<int> ListPetSkillID
	{
		get{
			return listPetSkillID;
		}
	}
	
	public int PetLimit
	{
		get{
			return petLimit;
		}
	}
	
	/// <summary>
	/// Adds the GUILD_PET_PRESET constant to the guild talent bonus and is read fresh on every
	/// access; for example, a preset of 3 and a petIncreasePoint of 2 give a limit of 5.
	/// </summary>
	private int petLimit {
		get {
			return ConstDataUtil.GetIVariable("GUILD_PET_PRESET") + ModuleBase<GuildTalentModule>.Instance.petIncreasePoint;
		}
	}
	
	//目前已解锁的宠物数
	public int petUnlock;
	public int enhancePetCost;
	
	//驯服条的当前等级
	public int currentPetLV;
	
	public bool isEnterGuildPetFeed = false;
	
	//目前宠物页面的某个page对应于listGuildPets的index
	private int currentPetSelectedIndex;
	public int SelectedPetIndex
	{
		get{
			return currentPetSelectedIndex;
		}
		// Negative indexes are ignored, so the previous selection stays.
		set{
			if(value < 0)
				return;
			currentPetSelectedIndex = value;
		}
	}
	
	//玩家获得的礼物
	private List<GetItemTipData> listPetRewards;
	public List<GetItemTipData> PetRewardsList
	{
		get{return listPetRewards;}
	}
	
	public override void Startup() {
	}

	public override void Initialize() {
	}
	
	//解锁玩家选择的公会宠物
	public void UnLockGuildPet(GuildPetItem guildPetItem, System.Action applyResponse)
	{
		// Checked locally before any request: with a limit of 5 and 5 pets already unlocked,
		// message 1343 is shown and nothing is sent. The server can still reply with OutLimit,
		// which shows the same message.
		if(petUnlock >= petLimit) {
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(1343));
		}
		else {
			UnLockGuildPetReq req = new UnLockGuildPetReq();
			req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
			req.PetID = guildPetItem.GuildPetData.m_ConstdataID;
			
			// On success the pet list is reloaded through GetGuildPet only when a callback was
			// given; with a null applyResponse the local list and petUnlock are left unchanged.
			Singleton<GameServerService>.Instance.SendCommand (req, (evt) => {
				if (evt.data!= null && evt.data is UnLockGuildPetRes) {
					UnLockGuildPetRes res = (UnLockGuildPetRes)evt.data;
					if(res.iResultValue == Response_Result.err_GuildPetUnLock_OutLimit) {
						//unlock 条件未满足
						DNMTools.ShowMessage(ConstDataUtil.GetUIText(1343));
					}
					else if(res.iResultValue == Response_Result.success_GuildPetUnLock) {
						//unlock success
						if(applyResponse != null)
							GetGuildPet(applyResponse);
					}
				}
			}, false);
		}
	}
	
	//获得公会宠物信息
	public void GetGuildPet(System.Action applyResponse)
	{
		GetGuildPetReq req = new GetGuildPetReq();
		req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
		
		Singleton<GameServerService>.Instance.SendCommand (req, (evt) => {
			if (evt.data!= null && evt.data is GetGuildPetRes) {
				GetGuildPetRes res = (GetGuildPetRes)evt.data;
				if(res.iResultValue == Response_Result.success_GetGuildPet) {
					// The whole list is replaced by the server's, so entries patched earlier by
					// UpdatePetsData are overwritten here.
					listGuildPets = res.listPetDate;
					// myPetID comes from the server reply and is separate from the locally stored
					// LastChooseGuildPet, which GetGuildPetPlayerChoose uses for skills.
					myPetID = res.PetID;
					
					if(applyResponse != null)
						applyResponse();
					
					//获得玩家所选择的公会宠物
					GetGuildPetPlayerChoose();
					
					// Runs after the callback, so a callback that compares petUnlock with PetLimit
					// still sees the count from before this reply.
					CountUnlockPets();
				}
			}
		}, false);
	}
	
	//喂养公会宠物
	public void FeedPet(int PetID, List<TradeItemInfo> listFeed, System.Action applyResponse = null)
	{
		FeedGuildPetReq req = new FeedGuildPetReq();
		req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
		req.PetID = PetID;
		req.listItemFeed = listFeed;
		
		Singleton<GameServerService>.Instance.SendCommand (req, (evt) => {
			if (evt.data!= null && evt.data is FeedGuildPetRes) {
				FeedGuildPetRes res = (FeedGuildPetRes)evt.data;
				// Each of the three success codes updates the pet and rewards in the same way and
				// differs only in the value passed to OnPetEnhanceComplete; the error codes change
				// no state.
				if(res.iResultValue == Response_Result.success_GuildPetFeed) {
					//喂养宠物成功	
					SetPetDataFromServer(res);
					OnPetEnhanceComplete(1);
				}
				else if(res.iResultValue == Response_Result.success_GuildPetFeed_BIG) {
					//强化成功
					SetPetDataFromServer(res);
					OnPetEnhanceComplete(2);
				}
				else if(res.iResultValue == Response_Result.success_GuildPetFeed_SUPER) {
					//成功触发强化大奖
					SetPetDataFromServer(res);
					OnPetEnhanceComplete(3);
				}
				else if(res.iResultValue == Response_Result.err_GuildPet_SystemError) {
					//喂养条件不足
				}
				else if(res.iResultValue == Response_Result.err_GuildPet_Lock) {
					//非解锁的酒吧宠物
				}
				else if(res.iResultValue == Response_Result.err_EnhanceDeleteItem) {
					//喂养失败								
				}
			}
		}, false);
	}
	
	/// <summary>
	/// Replaces the matching pet entry with the first pet in the reply, then rebuilds
	/// PetRewardsList only when the reply carries rewards; an empty reward list leaves the previous
	/// rewards in place until ResetPetRewards clears them.
	/// </summary>
	public void SetPetDataFromServer(FeedGuildPetRes res)
	{
		List<GuildPetData> listPetData = res.PetData;					
		GuildPetData guildPet = listPetData[0];
		UpdatePetsData(guildPet);
		
		//获得物品奖励反馈
		if(res.RewardData.Count > 0) {
			listPetRewards = new List<GetItemTipData>();
												
			// Null reward entries are skipped, so the list can be shorter than RewardData.
			foreach (var info in res.RewardData) {
				if(info == null)
					continue;
				
				GetItemTipData itemTipData = new GetItemTipData();
				itemTipData.itemID = info.m_iItemID;
				
				// The item type is narrowed to a byte before being read as ExchangeType; a type
				// with no case here keeps the default iconType of GetItemTipData.
				switch((ExchangeType)(byte)info.m_iItemType)
				{
					case ExchangeType.ProtocolExchangeItem:
						itemTipData.iconType = REWARD_ICON_TYPE.Item;
						break;
					case ExchangeType.ProtocolExchangeGold:
						itemTipData.iconType = REWARD_ICON_TYPE.Gold;
						break;
					case ExchangeType.ProtocolExchangeFriend_Point:
						itemTipData.iconType = REWARD_ICON_TYPE.Friend_Point;
						break;
					case ExchangeType.ProtocolExchangeAction_Point:
						itemTipData.iconType = REWARD_ICON_TYPE.Action_Point;
						break;
					case ExchangeType.ProtocolExchangeDiamond:
						itemTipData.iconType = REWARD_ICON_TYPE.Diamond;
						break;
					case ExchangeType.ProtocolExchangeCard:
						itemTipData.iconType = REWARD_ICON_TYPE.Card;
						break;
					case ExchangeType.ProtocolExchangeGallery_Point:
						itemTipData.iconType = REWARD_ICON_TYPE.GalleryFragment;
						break;
				}
				itemTipData.itemNumber = info.m_iAmount;
				listPetRewards.Add(itemTipData);
			}
		}
	}
	
	//玩家选择驯服宠物
	public void SelectGuildPet(int PetID, System.Action applyResponse = null)
	{
		SelectGuildPetReq req = new SelectGuildPetReq();
		req.PetID = PetID;
		req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
		
		Singleton<GameServerService>.Instance.SendCommand (req, (evt) => {
			if (evt.data!= null && evt.data is SelectGuildPetRes) {
				SelectGuildPetRes res = (SelectGuildPetRes)evt.data;
				if(res.iResultValue == Response_Result.success_GuildPetSetUp) {
					// The choice is stored locally before GetGuildPetPlayerChoose runs, so that
					// call requests the newly selected pet.
					ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet = res.PetData.m_ConstdataID;
					
					//成功，更新本地数据
					GuildPetData guildPet = res.PetData;
					UpdatePetsData(guildPet);
					
					if(applyResponse != null)
						applyResponse();
					
					GetGuildPetPlayerChoose();
				}
			}
		}, false);
	}
	
	//获得玩家所选择的公会宠物
	public void GetGuildPetPlayerChoose()
	{
		//若没有选择过宠物，则不产生技能
		if(ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet != 0) {
			GetGuildPetPlayerChooseReq req = new GetGuildPetPlayerChooseReq();
			req.PetID = ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet;
			req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
			
			Singleton<GameServerService>.Instance.SendCommand (req, (evt) => {
				if (evt.data!= null && evt.data is GetGuildPetPlayerChooseRes) {
					GetGuildPetPlayerChooseRes res = (GetGuildPetPlayerChooseRes)evt.data;
					if(res.iResultValue == Response_Result.success_GetGuildPet) {
						//前处理
						GuildPetData guildPetData = res.PetData;
						UpdatePetsData(guildPetData);
						
						//后处理
						int skillID = 0;
						skillID = GetGuildPetSkillID(guildPetData);
						
						//没有符合的技能
						if(skillID == 0)
							return;
						
						// Only a non-zero skill id rebuilds the list, which then holds exactly one
						// skill; a zero id returns early and leaves listPetSkillID as it was.
						listPetSkillID = new List<int>();
						listPetSkillID.Add(skillID);
					}
					else if(res.iResultValue == Response_Result.err_GuildPet_SystemError) {
						//读取玩家选择的宠物错误
					}
				}
			}, false);
		}
		else {
			// A stored id of 0 means no pet was ever chosen, so the skill list is emptied without
			// contacting the server.
			listPetSkillID = new List<int>();
		}
	}
	
	/// <summary>
	/// Finds the pet's row in GUILD_PET by m_ConstdataID and takes its n_PET_BUFF, passed through
	/// FullToHalf, as the buff group. It keeps the GUILD_PET_SKILL rows of that group and returns
	/// n_SKILL from the first one whose n_GUILD_LEVEL equals the level computed from the pet's
	/// experience. Returns 0 when no row matches.
	/// </summary>
	private int GetGuildPetSkillID(GuildPetData tmpPetData)
	{
		int skillID = 0;
		
		//获得PetSkill表格数据
		List<GUILD_PET_SKILL> listPetSkillBuffTable = new List<GUILD_PET_SKILL>();
		DataTable table = ConstDataReader.Instance.GetTable("GUILD_PET_SKILL");
		foreach(GUILD_PET_SKILL itemInfo in table) {
			if(itemInfo != null)
				listPetSkillBuffTable.Add(itemInfo);
		}
		
		
		//比对公会宠物表格
		List<GUILD_PET> listPetTable = GetGuildPetTableList();
		// If no GUILD_PET row matches the pet, the group stays 0 and skill rows with group 0 are
		// still collected.
		int tableBuffGroup = 0;
		for(int i = 0; i < listPetTable.Count; i++) {
			if(tmpPetData.m_ConstdataID == listPetTable[i].n_ID) {
				tableBuffGroup = ConstDataUtil.FullToHalf(listPetTable[i].n_PET_BUFF);
				break;
			}
		}
		
		//依据表格中的n_PET_BUFF确认宠物技能效果组
		List<GUILD_PET_SKILL> listGuildPetSkillGroup = new List<GUILD_PET_SKILL>();
		for(int i = 0; i < listPetSkillBuffTable.Count; i++) {
			if(listPetSkillBuffTable[i].n_BUFF_GROUP == tableBuffGroup)
				listGuildPetSkillGroup.Add(listPetSkillBuffTable[i]);
		}
		
		//确认等级
		int petLv = ConstDataUtil.GetGuildPetLevel(tmpPetData.m_Exp, 1);
		for(int i = 0; i < listGuildPetSkillGroup.Count; i++) {
			if(listGuildPetSkillGroup[i].n_GUILD_LEVEL == petLv) {
				skillID = listGuildPetSkillGroup[i].n_SKILL;
				return skillID;
			}
		}
		//若查表结果错误，回传0
		return skillID;
	}
	
	//获得表格
	private List<GUILD_PET> GetGuildPetTableList()
	{
		// Rebuilds the list from the constant table on each call; ShouldBeDisplay drops only null
		// rows.
		List<GUILD_PET> listPetInfo = new List<GUILD_PET>();
		DataTable table = ConstDataReader.Instance.GetTable("GUILD_PET");
		foreach(GUILD_PET itemInfo in table) {
			if(ShouldBeDisplay(itemInfo))
				listPetInfo.Add(itemInfo);
		}
		return listPetInfo;
	}
	
	//符合表格规格才显示公会宠物
	private bool ShouldBeDisplay(GUILD_PET data)
	{
		if(data == null)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Overwrites the first non-null entry with the same m_ConstdataID; a pet not already in
	/// listGuildPets is not added. GetGuildPet must have filled listGuildPets before this runs.
	/// </summary>
	private void UpdatePetsData(GuildPetData tmpPet)
	{
		for(int i = 0; i < listGuildPets.Count; i++) {
			if(listGuildPets[i] == null)
				continue;
			
			if(listGuildPets[i].m_ConstdataID == tmpPet.m_ConstdataID) {
				listGuildPets[i] = tmpPet;
				break;
			}
		}
	}
	
	/// <summary>
	/// Empties the rewards, so none are shown until a feed reply with rewards fills the list again.
	/// </summary>
	public void ResetPetRewards()
	{
		listPetRewards = new List<GetItemTipData>();
	}
	
	/// <summary>
	/// Counts non-null pets whose m_Lock is false, and a null list gives 0; for example, three
	/// entries with m_Lock false, true and false give 2.
	/// </summary>
	public void CountUnlockPets()
	{
		petUnlock = 0;
		if(listGuildPets == null)
			return;
		
		foreach(GuildPetData data in listGuildPets) {
			if(data == null)
				continue;
			if(!data.m_Lock)
				petUnlock++;
		}
	}
}
