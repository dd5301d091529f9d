/*
 * Draws one slot of a party member list from a CardSlot. It subscribes to the slot's change event
 * so the slot redraws itself, dropping the old subscription whenever Data changes or the renderer
 * is destroyed. An empty slot hides the info view. Clicks are reported upward with the slot.
 */
using UnityEngine;

public class CardMemberItemRenderer : AbstractItemRenderer
{
    public CardIcon ActorIcon;
    public DNMText LevelField;
    public DNMText HpField;
	public DNMText AtkField;
	public DNMText DefField;
    public DNMText CostField;
    public GameObject InfoView;
    public GameObject LeaderMark;
    public GameObject SupportMark;

    protected override void Initialize() 
    {     
    }

    private CardSlot item;
    /// <summary>
    /// Unsubscribes from the previous slot before taking the new one, so old slots stop triggering
    /// redraws. A value that is not a CardSlot leaves item null.
    /// </summary>
    public override object Data
    {
        set
        {
            base.Data = value;

            if (item != null)
            {
                item.OnVariablesChanged -= Invalidate;
            }

            item = data as CardSlot;

            if (item != null)
            {
                item.OnVariablesChanged += Invalidate;
            }
        }
    }

    protected override void Destroy()
    {
        if (item != null)
        {
            item.OnVariablesChanged -= Invalidate;
            item = null;
        }
    }

    /// <summary>
    /// 當 Item 為 Null 就是查無 此卡片
    /// </summary>
    protected override void Redraw()
    {
        if (item != null && item.CurrentItem != null)
        {
            NGUITools.SetActive(InfoView, true);
            // Position 0 shows the leader mark and position 3 the support mark; other positions
            // show neither.
            NGUITools.SetActive(LeaderMark, DataIndex == 0);
            NGUITools.SetActive(SupportMark, DataIndex == 3);

            CardItem card = item.CurrentItem;
            ActorIcon.CardItem = card;
            ActorIcon.Invalidate(true);

            // Level and cost are read from the slot, while HP, attack and defence come from its
            // card.
            LevelField.UpdateText(item.Level);

            HpField.UpdateText(card.HealthPoint);
            AtkField.UpdateText(card.Attack);
            DefField.UpdateText(card.Defence);

            CostField.UpdateText(item.Cost);
        }
        else
        {
            NGUITools.SetActive(InfoView, false);
        }
    }

    private void OnClick()
    {
        if (item != null)
        {
            // Calls a method named CardMemberClickHandler on this object and its parents, passing
            // the slot.
            SendMessageUpwards("CardMemberClickHandler", item);
        }
    }
}
