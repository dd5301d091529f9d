/*
 * Gallery screen whose grid can show all entries or only those that can be materialized. Show
 * fetches gallery data from the server only when it is passed a bool. Until OnGalleryDataUpdated
 * runs, CheckCreated reports not ready and filter changes are ignored. Any other data marks the
 * view ready at once without touching the grid's data.
 */
using UnityEngine;
using System.Collections.Generic;
using Galnevia.Common;

public class GalleryPanelController : UIViewContainer
{
	public GalleryListSelector galleryGridList;

    /// <summary>
    /// Reset to false on every Show. It becomes true after the fetch callback, or immediately when
    /// no fetch is requested.
    /// </summary>
    private bool isUpdated;
    public TypeSelector FilterSelector;
	
	public override string Title
	{
		get
		{
            return ConstDataUtil.GetUIText(576);
		}
	}

    protected override void Awake()
    {
        base.Awake();

        //FilterSelector
        FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
        FilterSelector.DataProvider = ListFilterItem();
    }

    public override bool CheckCreated()
    {
        return base.CheckCreated() && isUpdated;
    }

    List<MenuData> ListFilterItem()
    {
        return new List<MenuData>()
		   {
			   new MenuData(ConstDataUtil.GetUIText(517), GalleryListSelector.GalleryFilterType.ALL),
               new MenuData(ConstDataUtil.GetUIText(774),GalleryListSelector.GalleryFilterType.CANBEMATERIALIZE)
			   };
    }

    public override void Show(object data = null, System.Action<UIView> callback = null, bool useTransition = true)
    {
        isUpdated = false;
        if(data is bool){
            ModuleBase<GalleryModule>.Instance.GetGalleryDataFromServer(OnGalleryDataUpdated);
        }
        else{
            isUpdated = true;
        }

        base.Show(data, callback, useTransition);
    }

    void FilterSelectionChangedHandler(MenuData item)
    {
        // Selector changes before data arrives are dropped, so the filter cannot rebuild a grid
        // that has not been filled yet.
        if (!isUpdated) { return; }

        galleryGridList.TypeFilter = (GalleryListSelector.GalleryFilterType)item.Data;

        galleryGridList.Invalidate(true);
        galleryGridList.Refresh(true);
    }

    void OnGalleryDataUpdated()
    {
        // The grid is fed the whole illustrations table read from local constant data. The server
        // call only decides when this happens.
        List<IIIUSTRATIONS> schemeData = ConstDataReader.Instance.GetTable("IIIUSTRATIONS").ListRows<IIIUSTRATIONS>();
        galleryGridList.DataProvider = schemeData;
        
		galleryGridList.Invalidate(true);
		galleryGridList.Refresh(true);
        isUpdated = true;
    }


    protected override void OnReset()
    {
		// After a reset, a non-bool Show leaves the grid without data until a fetch runs again.
		galleryGridList.DataProvider = null;
    }
    void OnGalleryDetailInfoClick(object data)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GalleryDetail, data);
    }
}
