/*
 * Shows the names and descriptions of a card's two leader skills. Assigning CurrentItem sets a
 * dirty flag and calls Invalidate. Redraw clears the flag and fills both labels and scrolling
 * texts from the skill IDs, so redraws with no new item leave the text untouched.
 */
namespace DivinaMProtocol
{
    using System;
    using UnityEngine;

    public class LeaderSkillDisplay : UIComponent
    {
        public UILabel SkillName1Label;
        public ScrollingText AboutSkill1;
        public UILabel SkillName2Label;
        public ScrollingText AboutSkill2;
        private CardItem currentItem;
        private bool isUpdateItem;

        public event Action<int> IndexChangedEvent;

        protected override void Destroy()
        {
        }

        protected override void Initialize()
        {
            // The labels stay empty until an item is assigned and drawn.
            this.SkillName1Label.text = string.Empty;
            this.SkillName2Label.text = string.Empty;
        }

        protected override void Redraw()
        {
            if (this.isUpdateItem)
            {
                this.isUpdateItem = false;
                // A null item clears the flag without touching the text, so the previous card's
                // skills stay shown.
                if (this.currentItem != null)
                {
                    this.SkillName1Label.text = ConstDataUtil.GetSkillName(this.currentItem.LeadSkill1ID);
                    this.AboutSkill1.Text = ConstDataUtil.GetSkillContent(this.currentItem.LeadSkill1ID);
                    this.SkillName2Label.text = ConstDataUtil.GetSkillName(this.currentItem.LeadSkill2ID);
                    this.AboutSkill2.Text = ConstDataUtil.GetSkillContent(this.currentItem.LeadSkill2ID);
                }
            }
        }

        public CardItem CurrentItem
        {
            get
            {
                return this.currentItem;
            }
            set
            {
                this.currentItem = value;
                this.isUpdateItem = true;
                this.Invalidate(false);
            }
        }
    }
}
