/*
 * Base for adventurer list screens. Awake fills the sort and filter selectors from the social
 * module's menu lists and subscribes to their changes. Each change is stored in SortType or
 * FilterType and also pushed into comradeSelector, which Awake sets to list comrades. The scroll
 * panel's starting local position is recorded before base.Awake runs.
 */
using UnityEngine;
using DivinaMProtocol;

public abstract class AdventurerListUIController : UIViewContainer
{
    public UIScrollView scrollPanel;

    public TypeSelector FilterSelector;

    public TypeSelector SortSelector;

    public ComradeSelector comradeSelector;

    protected bool isUpdate = false;

    protected bool ReadyShow = false;

    protected ComradeListItem.ComradeSortType SortType = ComradeListItem.ComradeSortType.ATTACK;

    protected byte FilterType = 15;

    private Vector3 scrollPanelPos;

    public override string Title
    {
        get { return string.Empty; }
    }

    protected override void Awake()
    {
        SortSelector.DataProvider = ModuleBase<SocialModule>.Instance.ListSorterItem();
        SortSelector.OnSelectionChanged += SorterSelectionChangedHandler;

        FilterSelector.DataProvider = ModuleBase<SocialModule>.Instance.ListFilterItem();
        FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
        scrollPanelPos = scrollPanel.transform.localPosition;

        comradeSelector.ListType = ComradeListItem.ComradeListType.COMRADE;

        base.Awake();
    }

    private void SorterSelectionChangedHandler(MenuData obj)
    {
        // Unboxing needs Data to be a boxed int; the enum is kept here and passed to the selector
        // as its int.
        SortType = (ComradeListItem.ComradeSortType)((int)obj.Data);
        comradeSelector.SortType = (int)SortType;
    }

    private void FilterSelectionChangedHandler(MenuData obj)
    {
        // The unboxing cast needs Data to be a boxed byte, which the selector then receives as a
        // RoleType.
        FilterType = (byte)obj.Data;
        comradeSelector.RoleFilter = (RoleType)FilterType;
    }
}
