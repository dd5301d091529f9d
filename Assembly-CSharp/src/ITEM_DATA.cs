/*
 * An item's constant-data row, looked up by item ID when ItemModule builds a backpack item; an ID
 * with no row leaves the item out.
 */
using Galnevia.Common;

public class ITEM_DATA : ConstDataRow<ITEM_DATA>
{
    public int n_ID;
    public int n_TYPE;
    public int n_INTENSITY;
    public int n_SKILL_ID;
    public int n_USE_EFFECT;
    public int n_EQUIP_EFFECT;
    public int n_CONDITION_LV;
    public int n_CONDITION_ROLE;
    /// <summary>
    /// ItemModule.GetSortTip shows n_MODIFY_ATK, n_MODIFY_DEF and this field as the sort stat.
    /// </summary>
    public int n_MODIFY_HP;
    public int n_MODIFY_ATK;
    public int n_MODIFY_DEF;
    public int n_MODIFY_HITRATE;
    public int n_MODIFY_CRI;
    public int n_MODIFY_CRI_PROPORTION;
    public int n_MODIFY_ANTICRTHIT;
    public int n_MODIFY_DODGE;
    public int n_PRICE_BUY;
    public int n_SELL_CHIP;
    public int n_STRENGTHEN_ITEM;
}
