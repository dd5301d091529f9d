/*
 * Shows one card's name, stats, rarity, level, cost and experience toward the next level. It
 * redraws whenever a different CardItem is assigned, and leaves the fields unchanged while the
 * card is null.
 */
using UnityEngine;

public class CardPropertiesController : UIComponent
{
    public DNMText HpField;
    public DNMText AtkField;
    public DNMText DefField;
    public UILabel NameField;
    public RareController RareIcon;
	public DNMText LevelField;
	public DNMText NextExpField;
	public DNMText CostField;
	public UISlider ExpProgressBar;

    private CardItem currentCardItem;
    public CardItem CurrentCardItem {
        get { return currentCardItem; }
        // Assigning the same reference returns early, so no redraw is queued.
        set
        {
            if (currentCardItem == value)
            {
                return;
            }

            currentCardItem = value;

            Invalidate(false);
        }
    }

    protected override void Initialize()
    {
    }

    protected override void Redraw()
    {
        if (currentCardItem != null)
        {
            // The name comes from a constant-data table row keyed by CardID; a missing row gives
            // an empty name.
            var row = Galnevia.Common.ConstDataReader.Instance.GetRow(508,currentCardItem.CardID);

			if (row != null)
			{
				NameField.text = row.Field<string>("s_NAME");
			}
			else
			{
				NameField.text = string.Empty;
			}

			HpField.UpdateText(currentCardItem.HealthPoint);
			AtkField.UpdateText(currentCardItem.Attack);
			DefField.UpdateText(currentCardItem.Defence);
			RareIcon.Rank = currentCardItem.Rare;

			LevelField.UpdateText(currentCardItem.Level);

			// The experience needed is looked up for the next level and the card's rarity. With
			// Exp 150 and 200 needed, the remainder is 50 and the bar shows 0.75. A remainder
			// below zero is shown as 0.
			int tNextExpNeeded = ConstDataUtil.GetCardLevelExp(currentCardItem.Level + 1, currentCardItem.Rare);

			if (tNextExpNeeded > 0)
			{
				int tNextExpRemain = tNextExpNeeded - currentCardItem.Exp;

				if (tNextExpRemain < 0)
				{
					tNextExpRemain = 0;
				}

				NextExpField.UpdateText(tNextExpRemain);

				ExpProgressBar.value = (float)currentCardItem.Exp / (float)tNextExpNeeded;
			}
			else
			{
				// A value of 0 or less is treated as no further level: the remainder is cleared
				// and the bar is shown full.
				NextExpField.Clean();
				ExpProgressBar.value = 1.0f; //full exp
			}

			CostField.UpdateText(currentCardItem.Cost);
        }
    }

    protected override void Destroy()
    {
    }
}
