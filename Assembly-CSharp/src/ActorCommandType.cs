/// <summary>
/// Numbers actor commands from birth, idling and moving through attacks, skills, items, buffs,
/// death, casting, teleport and teaching.
/// </summary>
public enum ActorCommandType 
{
  Born = 0,
  Idle = 1,      
  Stop = 2,      
  Move = 3,      
  NormalAttack = 4,  
  SkillAttack = 5,   
  CutInSkill =  6,   
  UseItem = 7,    
  Buff = 8,      
  Dead = 9,    
  Win  = 10,
  
  Casting = 11, // 吟唱
  
  Dizzy = 12,   // 暈
  
  Assult = 13, //突襲

  Teleport = 14, //傳送 
  TipRangeForTeach = 15, //教學使用

}
