using UnityEngine;

/// <summary>
/// One material of a facility upgrade: its icon and the count held against the count needed, red
/// when too few are held.
/// </summary>
public class MaterialDataItemRenderer : AbstractItemRenderer
{
	public DNMIcon IconLoader;
	public UILabel NumberField;

	public bool IsAvaiable
	{
		get
		{
			MaterialData material = data as MaterialData;
			return material != null && material.IsAvaiable;
		}
	}

	protected override void Redraw()
	{
		MaterialData material = data as MaterialData;
		if (material == null)
			return;
		IconLoader.Type = DNMIcon.IconType.ITEM;
		IconLoader.UpdateValue(material.ItemID);
		NumberField.text = ConstDataUtil.GetUIText(519, ModuleBase<ItemModule>.Instance.GetItemOwnNum(material.ItemID), material.Number);
		NumberField.color = IsAvaiable ? Color.white : Color.red;
	}
}
