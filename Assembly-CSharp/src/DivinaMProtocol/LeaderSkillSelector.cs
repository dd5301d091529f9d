/*
 * Shows a card's leader skills as a two-page list and keeps a selected index matched to the
 * visible page. Setting CurrentItem marks the item for rebuild and invalidates. Redraw then fills
 * the pager with both skill slots, picks the page, and switches dragging and the page buttons on
 * or off. Setting SelectedIndex also invalidates, and Redraw moves the pager with animation.
 * PageChangedHandler works the other way, from page to index, and updates the skill name.
 * IndexChangedEvent is raised on each of these paths.
 */
namespace DivinaMProtocol
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Two-page pager for leader skills 1 and 2; page numbers start at 1 and indexes start at 0.
    /// </summary>
    public class LeaderSkillSelector : UIComponent
    {
        public UIPagelist skillList;
        public GameObject infoView;
        public UIButton nextPageBtn;
        public UIButton prevPageBtn;
        public UILabel SkillName;
        private CardItem currentItem;
        /// <summary>
        /// Set by the CurrentItem setter and cleared at the start of Redraw, so the pager is
        /// rebuilt once per assignment.
        /// </summary>
        private bool isUpdateItem;
        /// <summary>
        /// 0 for skill 1 and 1 for skill 2. The page number is this value plus one.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// Raised with the pager's selected index after each rebuild, page change or index change.
        /// </summary>
        public event Action<int> IndexChangedEvent;

        protected override void Destroy()
        {
        }

        /// <summary>
        /// Dragging stays off until Redraw finds that both skills exist.
        /// </summary>
        protected override void Initialize()
        {
            this.skillList.IsDragable = false;
            this.skillList.IsAutoHide = false;
            this.skillList.PageChangedEvent += new Action(this.PageChangedHandler);
            NGUITools.SetActive(this.infoView, false);
            this.SkillName.text = string.Empty;
        }

        private void MoveToSkill(bool useMotion)
        {
            // Pages start at 1, so index 0 goes to page 1.
            this.skillList.MoveToPage(this.skillList.SelectedIndex + 1, useMotion);
        }

        private void PageChangedHandler()
        {
            // Keeps the index in step when the user drags or pages to another page.
            this.selectedIndex = this.skillList.CurrentPage - 1;
            this.skillList.SelectedIndex = this.selectedIndex;
            if (this.IndexChangedEvent != null)
            {
                this.IndexChangedEvent(this.skillList.SelectedIndex);
            }
            // Index 0 is skill 1 and any other index is skill 2; currentItem must not be null
            // here.
            SkillItem item = (this.skillList.SelectedIndex == 0) ? this.currentItem.LeaderSkill1 : this.currentItem.LeaderSkill2;
            if (item != null)
            {
                this.SkillName.text = ConstDataUtil.GetSkillName(item.SkillID);
            }
            else
            {
                this.SkillName.text = string.Empty;
            }
        }

        /// <summary>
        /// The first branch rebuilds the pager after CurrentItem changes. The second branch only
        /// follows a changed SelectedIndex.
        /// </summary>
        protected override void Redraw()
        {
            if (this.isUpdateItem)
            {
                this.isUpdateItem = false;
                if (this.currentItem != null)
                {
                    NGUITools.SetActive(this.infoView, true);
                    // flag is true only when both skills exist.
                    bool flag = (this.currentItem.LeaderSkill2 != null) && (this.currentItem.LeaderSkill1 != null);
                    if (!flag)
                    {
                        // With one skill, the pager goes to the one that exists: 1 when only skill
                        // 2 is present.
                        this.selectedIndex = (this.currentItem.LeaderSkill1 == null) ? 1 : 0;
                    }
                    // Both slots are always filled, even with null, so page numbers stay at 1 and
                    // 2.
                    this.skillList.DataProvider = new List<SkillItem> { this.currentItem.LeaderSkill1, this.currentItem.LeaderSkill2 };
                    // Example: with only LeaderSkill2, selectedIndex becomes 1, so MoveToSkill
                    // goes to page 2 without animation.
                    this.skillList.SelectedIndex = this.selectedIndex;
                    this.skillList.Invalidate(true);
                    this.skillList.Refresh(true);
                    // Dragging and the page buttons are enabled only when both skills exist.
                    this.skillList.IsDragable = flag;
                    if (this.IndexChangedEvent != null)
                    {
                        this.IndexChangedEvent(this.skillList.SelectedIndex);
                    }
                    this.MoveToSkill(false);
                    NGUITools.SetActive(this.nextPageBtn.gameObject, flag);
                    NGUITools.SetActive(this.prevPageBtn.gameObject, flag);
                }
                else
                {
                    // With no item, the pager is emptied and the info view and both page buttons
                    // are hidden.
                    this.skillList.DataProvider = null;
                    NGUITools.SetActive(this.infoView, false);
                    NGUITools.SetActive(this.nextPageBtn.gameObject, false);
                    NGUITools.SetActive(this.prevPageBtn.gameObject, false);
                }
            }
            else if (this.skillList.SelectedIndex != this.selectedIndex)
            {
                this.skillList.SelectedIndex = this.selectedIndex;
                if (this.IndexChangedEvent != null)
                {
                    this.IndexChangedEvent(this.skillList.SelectedIndex);
                }
                this.MoveToSkill(true);
            }
        }

        public CardItem CurrentItem
        {
            get
            {
                return this.currentItem;
            }
            // Always triggers a rebuild, even when the same item is assigned again.
            set
            {
                this.currentItem = value;
                this.isUpdateItem = true;
                this.Invalidate(false);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            // Assigning the current value does not invalidate, so no redraw or event happens.
            set
            {
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.Invalidate(false);
                }
            }
        }

        /// <summary>
        /// Null when the selected slot holds a missing skill.
        /// </summary>
        public SkillItem SelectedSkill
        {
            get
            {
                return (this.skillList.SelectedItem as SkillItem);
            }
        }
    }
}
