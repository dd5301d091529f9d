/*
 * Popup listing equipment comparison entries. OnShow binds a List<EqCheckData> to the grid list
 * and refreshes it, and the close button closes the whole popup. OnHideLater cleans and unbinds
 * the list so nothing carries over between showings.
 */
using UnityEngine;
using System.Collections.Generic;

public class EqCheckListPanel : UIViewContainer
{
    public UIButton m_BtnClose;

    public UIGridList m_ListView = null;
    public List<EqCheckData> m_DataList = null;
	
    public override string Title
    {
        get { return ConstDataUtil.GetUIText(275); }
    }
	
	protected override void Awake ()
	{
        base.Awake();
        if (m_BtnClose != null)
        {
            UIEventListener.Get(m_BtnClose.gameObject).onClick += DoClose;
        }
	}

    protected override void OnShow(object info)
    {
        if (m_ListView == null)//不影响功能，就变成不加载列表
        {
            return;
        }
        // Info of any other type leaves the list as it was.
        List<EqCheckData> dataSource = info as List<EqCheckData>;
        if (dataSource == null)
        {
            return;
        }

        m_ListView.DataProvider = dataSource;
        m_ListView.Invalidate(true);
        m_ListView.Refresh(true);
    }

    protected override void OnShowLater()
    {

    }

    protected override void OnHide()
    {

    }
    protected override void OnReset()
    {

    }

    public void DoClose(GameObject BtnObj)
    {
        // Closes with the extra argument true, unlike the automatic close in EqCheckPanelInList.
        Singleton<UIManager>.Instance.Close(UIName.EquipmentCheckList, true);
    }

    protected override void OnHideLater()
	{
        if (m_ListView != null)//UI面板关闭就清除数据
        {
            m_ListView.Clean();
            m_ListView.DataProvider = null;
        }
    }
}
