/*
 * Lists the player's facilities from TerritoryModule. It opens the upgrade page when a facility
 * below max level becomes selected, either by a list click or by a DevelopFacilityData slot routed
 * through ShowUpgradeUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class DevelopUIController : UIViewContainer
{
	public UIList FacilityList;

	public override string Title {
		get {
			return ConstDataUtil.GetUIText(538);
		}
	}

	protected override void OnShow(object info)
	{
		// The handler is detached while the data and selection are reset, so setting SelectedIndex
		// to -1 cannot open a page; it is attached again at the end.
		FacilityList.OnSelectionChanged -= SelectFacilityHandler;
		FacilityList.DataProvider = (System.Collections.IList)ModuleBase<TerritoryModule>.Instance.ListFacilities();
		FacilityList.SelectedIndex = -1;
		FacilityList.Invalidate (true);
		FacilityList.Refresh (true);
		FacilityList.OnSelectionChanged += SelectFacilityHandler;
	}

	protected override void OnReset()
	{
		FacilityList.DataProvider = null;
	}

	protected override void OnHideLater()
	{

	}

	private void ShowUpgradeUI(GameObject go)
	{
		FacilityList.SelectedItem = ModuleBase<TerritoryModule>.Instance.FindFacility((DivinaMProtocol.FacilityType)go.GetComponent<DevelopFacilityData>().type);
	}

	private void SelectFacilityHandler()
	{
		FacilityItem item = FacilityList.SelectedItem as FacilityItem;

		if (item != null && !item.IsMaxLevel) {
			Singleton<UIManager>.Instance.OpenNextPage (UIName.UpgradeFacility, item);
		}
	}

}
