/*
 * Hosts the branch list screen. Each Show asks BranchModule to fetch branch data from the server
 * and fills branchGridList in the callback, so the list is filled only once the reply arrives. The
 * filter selector maps menu entries to BranchFilterType values and writes the chosen one to
 * branchGridList.TypeFilter. A branch entry click arrives through SendMessageUpwards from
 * BranchItemRenderer, is stored as LastUsedBranchData, and opens the BranchStage page.
 */
using UnityEngine;
using System.Collections.Generic;
using Galnevia.Module;
using Galnevia.Common;
using Galnevia.Core;
using DivinaMProtocol.GameData;
using DNM.Core.NGUI;
using System;

public class BranchPanelController : UIViewContainer
{
    public BranchListSelector branchGridList = null;
    public TypeSelector FilterSelector = null;

    bool isUpdated = false;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(1212); }
    }

    protected override void Awake()
    {
        base.Awake();

        FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
        FilterSelector.DataProvider = ListFilterItem();
    }

    private List<MenuData> ListFilterItem()
    {
        // The list order is the menu order, with the opened filter first and then all.
        return new List<MenuData>
        {
			new MenuData(ConstDataUtil.GetUIText(1312), BranchListSelector.BranchFilterType.OPENED), //Opened 
			new MenuData(ConstDataUtil.GetUIText(517), BranchListSelector.BranchFilterType.ALL) //All  
        };
    }

    public override void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
    {
        ModuleBase<BranchModule>.Instance.GetBranchDataFromServer(OnBranchDataUpdated);

        base.Show(data, callback, useTransition);
    }

    private void FilterSelectionChangedHandler(MenuData item)
    {
        branchGridList.TypeFilter = (BranchListSelector.BranchFilterType)(int)item.Data;
    }
    private void OnBranchDataUpdated()
    {
        branchGridList.DataProvider = ModuleBase<BranchModule>.Instance.GetBranchList();
        branchGridList.Invalidate(true);
        branchGridList.Refresh(true);

        isUpdated = true;
    }

    protected override void OnReset()
    {
        branchGridList.DataProvider = null;
    }

    /// <summary>
    /// Only reached by name through SendMessageUpwards, so renaming it breaks branch clicks.
    /// </summary>
    private void OnBranchInfoClick(object data)
    {
        ModuleBase<BranchModule>.Instance.LastUsedBranchData = data;
        Singleton<UIManager>.Instance.OpenNextPage(UIName.BranchStage, data);
    }
}
