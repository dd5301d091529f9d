/*
 * A popup listing what an upgraded facility now offers: workshop items for the three workshop
 * types, or medicinal entries for the equipment lab. Each kind has a matching header texture and a
 * description line built from the facility's name. Only for workshops does selecting an entry
 * close the popup and open the workshop list page.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol.Common;
using DivinaMProtocol.SystemConfig;
using Galnevia.Common;
using UnityEngine;


public class FacilityUpgradeList : UIViewContainer
{
	public UIList FacilityList;
	public UILabel labelDescribe;


	public DNMButton btnClose;

	public GameObject textureCraft;
	public GameObject textureMedicinal;

    private FacilityItem currentItem;

	public override string Title {
		get {
			return ConstDataUtil.GetUIText(1125);
		}
	}

	protected override void OnShow(object info)
	{
        if (info is FacilityItem)
        {
			// Both header textures are hidden first, so UpdateFacilityList shows only the one
			// matching the type.
			NGUITools.SetActive (textureCraft, false);
			NGUITools.SetActive (textureMedicinal, false);
            currentItem = info as FacilityItem;
			UpdateFacilityList();
        }
        else
        {
            Debug.LogWarning("顯示失敗, 傳入的資料不正確");
        }

		// The close handler is assigned, so each show replaces it.
		UIEventListener.Get (btnClose.gameObject).onClick = CloseUI;
	}

	protected override void OnReset()
	{
		FacilityList.DataProvider = null;
	}

	protected override void OnHideLater()
	{

	}

	/// <summary>
	/// 更新該設施可用素材
	/// </summary>
	public void UpdateFacilityList()
	{
		// The selection handler is detached while the list is rebuilt so the reset to -1 cannot
		// trigger it. It is reattached only for workshops, so selecting a lab entry does nothing
		// here.
		FacilityList.OnSelectionChanged -= SelectFacilityHandler;
        // For any other facility type the data provider is left as it was.
        if (currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP1
            || currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP2
            || currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP3)
        {
            FacilityList.DataProvider = (System.Collections.IList)ModuleBase<TerritoryModule>.Instance.ListWorkShopItemByTypeInNowLv(currentItem.Type);
			NGUITools.SetActive (textureCraft, true);
        }
        else if (currentItem.Type == DivinaMProtocol.FacilityType.EQUIPEMENT_LAB)
        {
            FacilityList.DataProvider = (System.Collections.IList)ModuleBase<TerritoryModule>.Instance.ListMedicinalItemByTypeInNowLv();
			NGUITools.SetActive (textureMedicinal, true);
		}

		FacilityList.SelectedIndex = -1;
		FacilityList.Invalidate (true);
		FacilityList.Refresh (true);
        if (currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP1
       || currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP2
       || currentItem.Type == DivinaMProtocol.FacilityType.WORKSHOP3)
        {
            FacilityList.OnSelectionChanged += SelectFacilityHandler;
        }
		DataRow drName   = ConstDataUtil.DataReader.GetRow((short)SystemTextRow.DEVELOPLAB_NAME, currentItem.NowLevelData.n_ID);
		// NGUI colour markup: the whole line is black and the facility name red. The first [-]
		// ends the red after the name, and the last ends the black.
		labelDescribe.text = "[000000][FF0000]" + drName.Field<string> ("s_NAME") + "[-]" + ConstDataUtil.GetUIText (999) + "[-]";
	}

	private void SelectFacilityHandler()
	{
		// This popup is closed before the workshop page opens, and no data is passed to that page.
		Singleton<UIManager>.Instance.Close (UIName.FacilityUpgradeList, false);
		Singleton<UIManager>.Instance.OpenNextPage (UIName.WorkshopList, null);
	}

    private void CloseUI(GameObject go)
    {
        Singleton<UIManager>.Instance.Close(UIName.FacilityUpgradeList, false);
    }
}
