namespace DivinaMProtocol {
  /// <summary>
  /// Perk ids are looked up by number; 12 is unused, so Count (24) is one more than the highest id,
  /// not the number of perks.
  /// </summary>
  public enum VIPFunction {
    DiamondNum = 1,               //鑽石數顯示
    APDecrease = 2,               //行動多恢復
    EXPIncrease = 3,              //獲得經驗多
    DropIncrease = 4,             //掉寶比率提升
    GoldIncrease = 5,             //獲得金幣提升
    SurvivalDailyCount = 6,       //生存戰次數
    AssistRate = 7,               //合作戰掉落
    BattleAccelerate = 8,         //戰鬥短縮
    WorldTreeBlessCount = 9,      //世界樹祝福機率
    PVPMatchCount = 10,           //PVP比賽次數
    LeaderSkillTransRate = 11,    //VIP 男爵天賦1
    ActorUpgradeRate = 13,        //VIP 冒險者強化
    BlacksmithRate = 14,          //VIP 鍛造技能
    EquipmentUpgradeRate = 15,    //VIP 裝備強化
    EliteStageCount = 16,         //VIP 菁英關卡
    PartyCost = 17,               //VIP 隊伍人數上限
    VIPDailyReward = 18,          //VIP每日鑽石
    APPurchaseCount = 19,         //行動力每日購買
    CPPurchaseCount = 20,         //CP索取每日購買
    TPPurchaseCount = 21,         //找寶每日購買
    ActivityCount = 22,           //活動/共鬥召喚每日購買
    RebornPurchaseCount = 23,     //共鬥戰鬥重生每日購買
    /// <summary>
    /// Bound for arrays or loops indexed by perk id, including the unused slot 12; it must stay
    /// above the highest id when a perk is added.
    /// </summary>
    Count = 24,                   //數量
    ADD_MAX_COST = PartyCost,
                                  
  }  
}
