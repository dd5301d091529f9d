/*
 * Shows one leader skill's name and description by ID, plus a rank icon. When the skill has no
 * data row, a none label is shown instead of the icon. Setting SkillID stores it and calls
 * Invalidate, and Redraw rebuilds everything from the stored ID.
 */
namespace DivinaMProtocol
{
    using UnityEngine;

    public class LeaderSkillRenderer : UIComponent
    {
        private int iSkillID;
        public UILabel labelSkillDesc;
        public UILabel labelSkillName;
        public UILabel labelNone;
        public UISprite spriteLeaderSkillIcon;

        protected override void Destroy()
        {
        }

        protected override void Initialize()
        {
           this.Invalidate(false);
        }

        protected override void Redraw()
        {
            this.labelSkillName.text = ConstDataUtil.GetSkillName(this.iSkillID);
            this.labelSkillDesc.text = ConstDataUtil.GetSkillContent(this.iSkillID);

            // 领导力区分级别
            SKILL_DATA skillInfo = ConstDataUtil.GetRowData<SKILL_DATA>(ConstDataTables.SKILL_DATA, ConstDataUtil.FullToHalf(this.iSkillID));
            if (skillInfo != null)
            {
                NGUITools.SetActive(this.labelNone.gameObject, false);
                NGUITools.SetActive(this.spriteLeaderSkillIcon.gameObject, true);
                this.spriteLeaderSkillIcon.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(skillInfo.n_SKILL_RANG);
            }
            else 
            {
                NGUITools.SetActive(this.labelNone.gameObject, true);
                NGUITools.SetActive(this.spriteLeaderSkillIcon.gameObject, false);
            }
        }

        public int SkillID
        {
            get
            {
                return this.iSkillID;
            }
            set
            {
                this.iSkillID = value;
                this.Invalidate(false);
            }
        }
    }
}
