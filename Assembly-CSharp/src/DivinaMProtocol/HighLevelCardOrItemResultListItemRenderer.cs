/*
 * Extends the gacha result list entry so that, after the base redraw, card and item rewards also
 * show an intensity badge read from the card or item data table by the reward's ID.
 */
namespace DivinaMProtocol
{
    public class HighLevelCardOrItemResultListItemRenderer : GachaResultListItemRenderer
    {
        protected override void Redraw()
        {
            base.Redraw();
            if (this.ItemData == null)
            {
                return;
            }
            // Other reward types, and IDs missing from their table, get no badge from this
            // override.
            if (this.ItemData.ItemType == REWARD_ICON_TYPE.Card)
            {
                CARD_DATA row_data = ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, this.ItemData.ItemID);
                if (row_data != null)
                {
                    this.RewardIcon.ShowIntensitySprite(this.ItemData.ItemType, row_data.n_INTENSITY);
                }
            }
            else if (this.ItemData.ItemType == REWARD_ICON_TYPE.Item)
            {
                ITEM_DATA item_data = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, this.ItemData.ItemID);
                if (item_data != null)
                {
                    this.RewardIcon.ShowIntensitySprite(this.ItemData.ItemType, item_data.n_INTENSITY);
                }
            }
        }
    }
}
