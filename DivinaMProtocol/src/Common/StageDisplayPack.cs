using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 單一场景战斗結果
	/// </summary>
	[System.Serializable]
	public class SceneDisplayPack : System.IDisposable
	{
		/// <summary>
		/// 场景Id
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iSceneID;
		
		/// <summary>
		/// 場景基本金币
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_iDropGold;
		
		/// <summary>
		/// 場景額外金幣
		/// </summary>
		[JsonName("c")]
		[DefaultValue(0)]
		public int m_iFlexibleGold;

		/// <summary>
		/// 場景BossID
		/// </summary>
		[JsonName("d")]
		[DefaultValue(0)]
		public int m_iBossID;
			
		/// <summary>
		/// Clears only listDropCard; listMobID and listDropFragment keep their contents.
		/// </summary>
		public void Dispose()
		{
			
			listDropCard.Clear();	
				
		}
		
  		/// <summary>
		/// 场景战斗怪物ID列表
		/// </summary>
		[JsonName("f")]
		public List<int> listMobID = new List<int>();

		/// <summary>
		/// 怪物掉的牌列表
		/// </summary>		
		[JsonName("g")]
		public List<DropCardInfo> listDropCard = new List<DropCardInfo>();
		
		/// <summary>
		/// 怪物掉的碎片列表
		/// </summary>		
		[JsonName("h")]
		public List<DropGalleryFragment> listDropFragment = new List<DropGalleryFragment>();
		
	}

	/// <summary>
	/// Full drop result of a stage; dicSceneTreasure is keyed by string, as JSON object keys must
	/// be.
	/// </summary>
	[System.Serializable]
	public class StageDisplayPack : System.IDisposable
	{	
		/// <summary>
		/// stage Id
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iStageID;

		/// <summary>
		/// 基本金币
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_iDropGold;

		/// <summary>
		/// 額外金幣
		/// </summary>
		[DefaultValue(0)]
		[JsonName("c")]
		public int m_iFlexibleGold;

		/// <summary>
		/// 每日首通+特殊記錄的掉落
		/// </summary>
		[JsonName("d")]
		[DefaultValue(0)]
		public  short m_iNormalDrop;

		/// <summary>
		/// 獲得此地圖的道具
		/// </summary>
		[DefaultValue(0)]
		[JsonName("e")]
		public  int m_iNormalID;

		/// <summary>
		/// 兌換券
		/// </summary>
		[JsonName("f")]
		[DefaultValue(0)]
		public  int m_iExchangeTime;

		/// <summary>
		/// 战斗选择的队员组, 用PartyResultClientSelect表示选择自己的队伍, 用PartyResultSkipSelect表示让服务器随机选择
		/// </summary>		
		[JsonName("g")]
		[DefaultValue(0)]
		public byte m_SelectGroupIndex;
		
		/// <summary>
		/// 戰鬥場景結果
		/// </summary>
		[JsonName("h")]
		public Dictionary<string, SceneDisplayPack> dicSceneTreasure = new Dictionary<string, SceneDisplayPack>();

		/// <summary>
		/// 确定进入战斗开始经验的时候, 增加上去的经验
		/// </summary>
		[DefaultValue(0)]
		[JsonName("i")]
		public int m_iIncreaseEXP;
		
		/// <summary>
		/// 出陣特殊獎勵 
		/// </summary>
		[DefaultValue(0)]
		[JsonName("j")]
	  	public int m_iGoldBonus;

		/// <summary>
		/// 隊長友情點數增加
		/// </summary>
		[DefaultValue(0)]
		[JsonName("k")]
		public short m_iFriendPoint;
		
		/// <summary>
		/// 隨機事件outputList
		/// </summary>
		[DefaultValue(null)]
		[JsonName("l")]
		public List<int> m_listSuddenEvent;
		
		/// <summary>
		/// 援助戰AssistBattle
		/// </summary>
		[DefaultValue(null)]
		[JsonName("m")]
		public DivinaMProtocol.Common.AssistBattle m_AssistBattle;
		
		/// <summary>
		/// 确定进入战斗开始经验的时候, 增加的オトモ的经验
		/// </summary>
		[DefaultValue(0)]
		[JsonName("n")]
		public int m_iIncreaseCharacterExp;

		/// <summary>
		/// 隊伍長技能
		/// </summary>
		[DefaultValue(0)]
		[JsonName("o")]
		public int m_iPartyLeaderSkill;
		
		/// <summary>
		/// 助っ人隊長技技能
		/// </summary>
		[DefaultValue(0)]
		[JsonName("p")]
		public int m_iFirendLeaderSkill;
		
		/// <summary>
		/// 本關卡進入須消耗AP值
		/// </summary>
		[DefaultValue(0)]
		[JsonName("q")]
		public short m_requireActionPoint;
		
		/// <summary>
		/// GVGNPC關卡flag
		/// </summary>
		[DefaultValue(false)]
		[JsonName("r")]
		public bool m_bGVGNPCFight;
		
		/// <summary>
		/// 關卡剩餘可挑戰次數
		/// </summary>
		[DefaultValue(0)]
		[JsonName("s")]
		public int m_remainStageTimes;
		
		/// <summary>
		/// Clears only the scene dictionary; it does not dispose the SceneDisplayPack objects held
		/// in it.
		/// </summary>
		public void Dispose()
		{
			dicSceneTreasure.Clear();	
		}
		
	}
}
