using Galnevia.Common;


/// <summary>
/// Gold is 0, so a default value means gold.
/// </summary>
public enum DropType
{
    Gold = 0,      // 金錢
    Item = 1,      // 道具
    Card = 2,      // 卡片
    Fragment = 3,   // 碎片
    AssistTreasureBox = 4, // 支質寶箱
}
