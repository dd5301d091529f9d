/*
 * Filters the branches shown in the selector by the current BranchFilterType. Changing TypeFilter
 * sets isUpdateList and invalidates the selector, and UpdateListView builds the visible list from
 * a source list using that filter.
 */
using UnityEngine;
using System.Collections.Generic;
using DNM.Core.NGUI;
using Galnevia.Common;
using Galnevia.Module;
using DivinaMProtocol.GameData;

public class BranchListSelector : SelectorBase<BranchData, SelectorOption>
{

    private BranchFilterType typeFilter = BranchFilterType.OPENED;

    public BranchFilterType TypeFilter
	{
		get { return typeFilter; }
        set
        {
            // Setting the same value returns early, so the list is not marked for rebuilding.
            if (typeFilter == value)
                return;

            typeFilter = value;
            isUpdateList = true;
            Invalidate(false);
        }
	}

    protected override List<BranchData> UpdateListView(List<BranchData> source)
    {
        List<BranchData> Filterlist = new List<BranchData>();
        if (source != null)
        {
            foreach (BranchData item in source)
            {
                // ALL keeps every item; any other value keeps only the branches BranchModule
                // reports open for that id. A null source gives an empty list.
                if (typeFilter == BranchFilterType.ALL)
                {
                    Filterlist.Add(item);
                }
                else
                {
                    if (ModuleBase<BranchModule>.Instance.CheckBranchOpenById(item.m_BranchID))
                    {
                        Filterlist.Add(item);
                    }
                }


            }
        }
        return Filterlist;

    }

    public enum BranchFilterType
    {
        ALL,
        OPENED,
        LOCKED,
    }
}
