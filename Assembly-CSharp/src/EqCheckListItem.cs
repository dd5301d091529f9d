/*
 * Row renderer for the equipment check list. It keeps its data as EqCheckData and hands drawing to
 * its EqCheckPanelInList, giving that panel the owning UIGridList so that closing a row can
 * reorder the list.
 */
using UnityEngine;

public class EqCheckListItem : AbstractItemRenderer
{
    protected EqCheckData m_ParamData;

    public EqCheckPanelInList m_EqPanelController = null;

    public TweenPosition m_TwPos = null;

    protected override void Initialize()
    {
        Invalidate(false);
    }

    public override object Data
    {
        set
        {
            m_ParamData = value as EqCheckData;
            base.Data = m_ParamData;
        }
    }

    protected override void Redraw()
    {
        if (m_ParamData != null)
        {
            if (listView != null)
            {
                m_EqPanelController.m_ItemList = listView as UIGridList;
            }

            // m_EqPanelController must be assigned.
            m_EqPanelController.Redraw(m_ParamData);
        }
    }


    private void OnClickButton()
    {

    }


    protected override void Destroy()
    {
    }
}
