/*
 * Shows one row of the equipment check list: the currently equipped item, a candidate, and OK or
 * Cancel. UpdateInfo shows an empty slot when nothing is equipped and colours the candidate's
 * attribute green or red against the equipped item's. Both buttons call DoClose, which hides this
 * row, slides the rows after it up one slot with tweens and moves its data to the end of the list.
 * DoClose closes the whole popup once no row is active. OK then asks CardModule to equip the
 * candidate on the card shown in the card detail view.
 */
using UnityEngine;
using System.Collections.Generic;

public class EqCheckPanelInList : MonoBehaviour
{ 
    public UIButton m_BtnOK;

    public UIButton m_BtnCancel;

    public EqItemRenderer m_EqItemRendererFrom;

    public EqItemRenderer m_EqItemRendererTo;

    public EqItemRenderer m_EqItemRendererEmpty;

    public EqCheckData m_RefData = null;

    public UIGridList m_ItemList;
    /// <summary>
    /// Target y positions for up to five rows, filled in Awake; a row whose slot index would be
    /// past the fifth is not moved.
    /// </summary>
    [HideInInspector]
    protected List<float> m_ListUIPosY; 
		
	void Awake()
    {
        if (m_BtnOK != null)
        {
            UIEventListener.Get(m_BtnOK.gameObject).onClick += OnOK;
        }

        if (m_BtnCancel != null)
        {
            UIEventListener.Get(m_BtnCancel.gameObject).onClick += OnCancel;
        }

        // Slot 0 is at the top, and each later slot is lower.
        m_ListUIPosY = new List<float>();
        m_ListUIPosY.Add(0);
        m_ListUIPosY.Add(-190);
        m_ListUIPosY.Add(-380);
        m_ListUIPosY.Add(-570);
        m_ListUIPosY.Add(-750);
    }
	
	public void Redraw (object info)
    {
        OnShow(info);
    }

    protected void OnShow(object info)
    {
        m_RefData = info as EqCheckData;

        UpdateInfo();
    }
	
	virtual public void UpdateInfo ()
    {
        if (m_RefData == null)
        {
            return;
        }

        // An ItemID of 0 or below counts as nothing equipped, so the empty renderer takes the slot
        // with a background for the item type.
        if (m_RefData.m_ItemFrom == null ||
            m_RefData.m_ItemFrom.ItemID <= 0)
        {
            if (m_EqItemRendererFrom != null)
            {
                m_EqItemRendererFrom.ActiveGameObj(false);
            }

            if (m_EqItemRendererEmpty != null)
            {
                m_EqItemRendererEmpty.ActiveGameObj(true);
                m_EqItemRendererEmpty.ChangeBackground(m_RefData.m_eItemType);
            }

        }
        else
        {
            if (m_EqItemRendererEmpty != null)
            {
                m_EqItemRendererEmpty.ActiveGameObj(false);
            }

            if (m_EqItemRendererFrom != null)
            {
                m_EqItemRendererFrom.ActiveGameObj(true);
            }
        }

        // Each stays 0 when its side has no item or renderer, so a candidate with a positive value
        // beside an empty slot shows green.
        int fAttrFrom = 0;
        int fAttrTo = 0;

        int nTypeTemp = m_RefData.m_nItemSortType;

        if (m_RefData.m_ItemFrom != null &&
            m_EqItemRendererFrom != null)
        {
            m_EqItemRendererFrom.UpdateItem(m_RefData.m_ItemFrom, Color.white , nTypeTemp);
            fAttrFrom = m_EqItemRendererFrom.AttrValue;
        }

        if (m_RefData.m_ItemTo != null &&
            m_EqItemRendererTo != null)
        {
            m_EqItemRendererTo.UpdateItem(m_RefData.m_ItemTo, Color.white, nTypeTemp);
            fAttrTo = m_EqItemRendererTo.AttrValue;

            // Example: equipped 10 against candidate 15 draws the candidate in green, and 20
            // against 15 draws it in red; equal values keep the white set above.
            if (fAttrTo > fAttrFrom)
            {
                m_EqItemRendererTo.ChangeAttr(m_RefData.m_ItemTo, Color.green, nTypeTemp);
            }
            if (fAttrTo < fAttrFrom)
            {
                m_EqItemRendererTo.ChangeAttr(m_RefData.m_ItemTo, Color.red, nTypeTemp);
            }
        }
	} 
	
    protected void OnOK(GameObject go)
    { 
        // The row is closed and the list reordered before the equip command is sent.
        DoClose();
        DoEqCmd();
    }

    protected void OnCancel(GameObject go)
    {
        DoClose();
    }

    protected void DoEqCmd()
    {
        // Hidden again here because DoClose returns before hiding when there is no list or data.
        NGUITools.SetActive(gameObject, false);
        CardDetailPanelController tcont = Singleton<UIManager>.Instance.FindUI(UIName.MyCardDetail) as CardDetailPanelController;
        // Without an open card detail view, no equip command is sent.
        if (tcont != null)
        {
            // Equips m_ItemTo on that view's card and passes NotifyEqDataUpdate as the callback.
            ModuleBase<CardModule>.Instance.CommandEquip(tcont.Data, m_RefData.m_ItemTo, CardDetailPanelController.NotifyEqDataUpdate);
        }
    }

    protected void DoClose()
    {
        if (m_ItemList == null) 
        {
            return;
        }

        List<EqCheckData> tmpLstDataArr = m_ItemList.DataProvider as List<EqCheckData>;

        if (tmpLstDataArr == null)
        {
            return;
        }

        // Finds the index of this entry by matching the candidate ItemID. If nothing matches, closedIndex
        // is the last active index checked, or 0.
        int closedIndex = 0;

        for(int i = 0; i < tmpLstDataArr.Count; i ++)
        {
            if (tmpLstDataArr[i] == null)
            {
                continue;
            }

            EqCheckListItem listItem = m_ItemList.FindItemRendererByData(tmpLstDataArr[i]) as EqCheckListItem;

            if (listItem == null)
            {
                continue;
            }

            int candidateItemID = listItem.m_EqPanelController.m_RefData.m_ItemTo.ItemID;

            if (NGUITools.GetActive(listItem) == false)
            {
                if (m_RefData.m_ItemTo.ItemID == candidateItemID)
                {
                    closedIndex = i;
                    break;
                }
            }
            else
            {
                closedIndex = i;
                if (m_RefData.m_ItemTo.ItemID == candidateItemID)
                { 
                    NGUITools.SetActive(listItem.gameObject, false);
                    break;
                }
            }
        }

        // Each row after closedIndex tweens to the slot above it, i - 1. The loop stops if the
        // closed row has no renderer and does nothing when closedIndex or i - 1 is past the slot
        // table. Example: closing row 1 of 4 moves rows 2 and 3 to -190 and -380.
        for (int i = closedIndex + 1; i < tmpLstDataArr.Count; i++)
        {
            if (closedIndex < 0 || closedIndex >= m_ListUIPosY.Count)
            {
                continue;
            }

            EqCheckListItem closedItem = m_ItemList.FindItemRendererByData(tmpLstDataArr[closedIndex]) as EqCheckListItem;

            if (closedItem == null)
            {
                break;
            }
            
            int nOld = i - 1;

            if (nOld < 0 || nOld >= m_ListUIPosY.Count)
            {
                continue;
            }

            EqCheckListItem movingItem = m_ItemList.FindItemRendererByData(tmpLstDataArr[i]) as EqCheckListItem;
            if (movingItem == null)
            {
                continue;
            }
            TwPosActorUI(movingItem, m_ListUIPosY[nOld]);
        }

        // The closed entry's data moves to the end of the shared provider list, so [A, B, C, D]
        // with B closed becomes [A, C, D, B].
        EqCheckData closedData = tmpLstDataArr[closedIndex];

        tmpLstDataArr.RemoveAt(closedIndex);
        tmpLstDataArr.Add(closedData);
        NGUITools.SetActive(gameObject, false);

        // anyStillOpen is true when any renderer is still active; the whole panel closes only when
        // none are left.
        bool anyStillOpen = false;
        // Checks renderers rather than data entries, since closed rows keep their data.
        for (int i = 0; i < m_ItemList.ItemRendererNum; i++)
        {
            AbstractItemRenderer temp = m_ItemList.FindItemRenderer(i);

            if (temp == null)
            {
                continue;
            }

            if (NGUITools.GetActive(temp.CachedGameObject) == true)
            {
                anyStillOpen = true;
                break;
            }
        }

        if (anyStillOpen == false)
        {
            Singleton<UIManager>.Instance.Close(UIName.EquipmentCheckList);
        }
    }


    public void TwPosActorUI(EqCheckListItem listItem, float fY)
    {
        if (listItem == null)
        {
            return;
        }
        if (listItem.m_TwPos == null)
        {
            return;
        }
        TweenPosition tween = listItem.m_TwPos;
        // The tween runs from the row's current local position to the same x and z at height fY.
        tween.from = listItem.CachedTransform.localPosition;
        tween.to = new Vector3(listItem.gameObject.transform.localPosition.x, fY,
                                        listItem.CachedTransform.localPosition.z) ;

        // Reset before playing, so the tween restarts even if it has already run forward once.
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
