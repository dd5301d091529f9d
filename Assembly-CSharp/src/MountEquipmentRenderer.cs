/*
 * An equipment item renderer that sends clicks upward as EquipmentItemClickHandler. Awake puts the
 * icon in item mode and adds a LongPressDetector. OnLongPress turns ItemID into a single-stack
 * BackpackItem and pops up the equipment or item info panel. It does nothing for IDs zero or below
 * or for IDs with no data row.
 */
using UnityEngine;

public class MountEquipmentRenderer : BaseItemRenderer<DivinaMProtocol.ItemType>
{
  public MountEquipmentRenderer()
    : base()
  {
    this.UpwardFunctionName = "EquipmentItemClickHandler";
  }

  protected override void Awake()
  {
    base.Awake();
    this.iconItemIcon.Type = DNMIcon.IconType.ITEM;
    if (this.cachedGameObject != null)
    {
      this.cachedGameObject.AddComponent<LongPressDetector>();
    }
  }

  public virtual void OnLongPress()
  {
    PopDetailInfo(ItemID);
  }

  public void PopDetailInfo(int nItemID)
  {
    if (nItemID <= 0)
    {
      return;
    }

    DivinaMProtocol.Common.ItemInfo item_info = new DivinaMProtocol.Common.ItemInfo();
    item_info.m_iItemID = ConstDataUtil.FullToHalf(nItemID);
    item_info.m_iStack = 1;
    
    ITEM_DATA item_data = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, item_info.m_iItemID);
    if(item_data == null)
    { return; }

    BackpackItem item = new BackpackItem(item_info, item_data);
    Singleton<UIManager>.Instance.Popup(item.IsEquipment() ? UIName.EquipmentInfo : UIName.ItemInfo, item, true, true, true);
  }
}
