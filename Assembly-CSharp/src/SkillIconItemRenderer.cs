/*
 * Icon cell for a skill list. Redraw shows the icon for the SkillItem's SkillID or clears it for
 * any other data, and a click sends the data upwards as "OnCardIconClick".
 */
using UnityEngine;

public class SkillIconItemRenderer : AbstractItemRenderer
{
        public DNMIcon Icon;

        private void OnClick()
        {
                base.DispatchEventUpwards("OnCardIconClick", this.data, true);
        }

        protected override void Redraw()
        {
                SkillItem skillItem = this.data as SkillItem;
                if (skillItem != null)
                {
                        this.Icon.UpdateValue(new object[]
                        {
                                skillItem.SkillID
                        });
                }
                else
                {
                        this.Icon.Clean();
                }
        }
}
