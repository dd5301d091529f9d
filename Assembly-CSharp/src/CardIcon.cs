/*
 * Shows one card as a compact icon: its picture, its role type and one value chosen by the current
 * sort type. Setting CardItem moves the OnVariablesChanged subscription from the old card to the
 * new one, so the icon asks for a redraw whenever the card's values change. Destroy drops the last
 * subscription. Both setters do nothing when the value is unchanged, and otherwise call
 * Invalidate(false).
 */
using System;
using Galnevia.Common;

public class CardIcon : UIComponent
{
    private const int TEXT_LEVEL = 95;
    //属性
    public DNMIcon Icon;
    public CardTypeController CardTypeView;
    public RareController RareView;
    public UILabel InfoField;
    private string textLevel;
    //排序方式
    private CardItem cardItem;
    private CardSortType sortType;
    public CardIcon()
    { 
    }
    //获取或设置对应的卡片信息
    public CardItem CardItem
    {
        get
        {
            return cardItem;
        }
        set
        {
            // Returning on the same reference keeps Invalidate from being subscribed twice to one
            // card, which would make it run twice per change.
            if (cardItem == value)
            {
                return;
            }
            // Unsubscribe from the previous card first. Otherwise that card keeps a reference to
            // this icon and goes on triggering redraws for a card that is no longer shown.
            if (cardItem != null)
            {
                cardItem.OnVariablesChanged -= Invalidate;
            }
            cardItem = value;
            if(cardItem != null)
            {
                cardItem.OnVariablesChanged += Invalidate;
            }
            Invalidate(false);
        }
    }
    //获取或设置排序方式
    public CardSortType SortType
    {
        get
        {
            return sortType;
        }
        set 
        {
            if(sortType == value)
            {
                return;
            }
            sortType = value;
            Invalidate(false);
        }
    }
    protected override void Initialize()
    {
        // The level text is loaded once and used in Redraw as the template that
        // StringParseUtil.Parse fills with the card's level.
        textLevel = ConstDataUtil.GetUIText(TEXT_LEVEL);
        Invalidate(false);
    }
    protected override void Redraw()
    {
        // The info text is cleared and the rarity view hidden first, so only the value for the
        // current sort type shows. Rarity comes back on only under RARE.
        InfoField.text = string.Empty;
        NGUITools.SetActive(RareView.gameObject, false);
        if (cardItem != null)
        {
            NGUITools.SetActive(CardTypeView.CachedGameObject, true);
            Icon.UpdateValue(cardItem);
            CardTypeView.Type = cardItem.Role;
            switch (sortType)
            {
              case CardSortType.ATTACK:
                InfoField.text = cardItem.Attack.ToString();
                break;
              case CardSortType.COST:
                InfoField.text = cardItem.Cost.ToString();
                break;
              case CardSortType.DEFENCE:
                InfoField.text = cardItem.Defence.ToString();
                break;
              case CardSortType.HP:
                InfoField.text = cardItem.HealthPoint.ToString();
                break;
              // LEVEL, TYPE and NO all show the level. For example, a level-12 card shows
              // textLevel parsed with 12.
              case CardSortType.LEVEL:
              case CardSortType.TYPE:
              case CardSortType.NO:
                InfoField.text = StringParseUtil.Parse(textLevel, cardItem.Level);
                break;
              case CardSortType.RARE:
                NGUITools.SetActive(RareView.gameObject, true);
                RareView.Rank = cardItem.Rare;
                break;
            }
        }
        else
        {
            // With no card, the picture is cleared and the type view hidden. InfoField stays empty
            // from the start of the method.
            Icon.Clean();
            NGUITools.SetActive(CardTypeView.gameObject,false);
        }
    }

    protected override void Destroy()
    {
        if (cardItem != null)
        {
            cardItem.OnVariablesChanged -= Invalidate; 
            cardItem = null;
        }
    }
}
