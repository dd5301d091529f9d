/*
 * Party slot renderer that adds stats and a cheer card control to SmallPartyMemberItemRenderer.
 * Redraw runs the base drawing first, then overlays HP, attack, defence and the cheer icon. In
 * cheer-choosing mode it previews the stats with the current cheer card's bonus swapped for a
 * candidate's. Tapping the cheer button checks the card's level and opens the SelectCheerCard page
 * for that card. The two setters only store state, so the owner must trigger a redraw for a change
 * to show.
 */
using UnityEngine;

public class PartyMemberItemRenderer : SmallPartyMemberItemRenderer
{
        public UILabel hpField;

        public UILabel atkField;

        public UILabel defField;

        public UIButton infoBtn;

        public BoxCollider CheerButton;

        public GameObject GroupCheerEnable;

        public GameObject GroupCheerDisable;

        public DNMIcon CheerIcon;

        /// <summary>
        /// Set by the owner when this renderer previews cheer choices; it turns on the stat preview
        /// and hides the position marks.
        /// </summary>
        private bool isInChooseCheerCard;

        /// <summary>
        /// Candidate cheer card used for the preview; null keeps the card's current stats and cheer
        /// icon.
        /// </summary>
        private CardItem newChooseCheerCardItem;

        public bool IsInChooseCheerCard
        {
                set
                {
                        // No Invalidate here, so the change shows only at the next Redraw.
                        this.isInChooseCheerCard = value;
                }
        }

        public CardItem NewChooseCheerCardItem
        {
                set
                {
                        this.newChooseCheerCardItem = value;
                }
        }

        protected override void Awake()
        {
                // The button is activated and its click hooked before base.Awake. Redraw later
                // decides whether an empty slot hides it.
                NGUITools.SetActive(this.CheerButton.gameObject, true);
                UIEventListener.Get(this.CheerButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnCheerCardClick);
                base.Awake();
        }

        protected override void Redraw()
        {
                base.Redraw();
                if (base.item != null && base.item.CurrentItem != null)
                {
                        CardItem currentItem = base.item.CurrentItem;
                        int healthPoint = currentItem.HealthPoint;
                        int attack = currentItem.Attack;
                        int defence = currentItem.Defence;
                        this.CardRoleType.spriteName = ConstDataUtil.GetClassIconName((DivinaMProtocol.RoleType)((byte)currentItem.Data.n_ROLE_TYPE), currentItem.Data.n_MAGICAREA);
                        // The icon defaults to the card's current cheer card and is replaced by
                        // the candidate's ID in preview mode.
                        long uniqueID = currentItem.CheerCardUid;
                        if (this.isInChooseCheerCard)
                        {
                                if (this.newChooseCheerCardItem != null)
                                {
                                        // The preview removes the existing cheer bonus and adds
                                        // the candidate's. For example, 1000 HP including a 100
                                        // cheer bonus, with a candidate worth 150, shows 1000 -
                                        // 100 + 150 = 1050. Attack and defence follow the same
                                        // pattern.
                                        healthPoint -= ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(currentItem, CardItem.AttributeModify.HEALTHPOINT);
                                        healthPoint += ModuleBase<CardModule>.Instance.GetOtherExtendCheerCardValue(currentItem, this.newChooseCheerCardItem, CardItem.AttributeModify.HEALTHPOINT);
                                        attack -= ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(currentItem, CardItem.AttributeModify.ATTACK);
                                        attack += ModuleBase<CardModule>.Instance.GetOtherExtendCheerCardValue(currentItem, this.newChooseCheerCardItem, CardItem.AttributeModify.ATTACK);
                                        defence -= ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(currentItem, CardItem.AttributeModify.DEFENCE);
                                        defence += ModuleBase<CardModule>.Instance.GetOtherExtendCheerCardValue(currentItem, this.newChooseCheerCardItem, CardItem.AttributeModify.DEFENCE);
                                        uniqueID = this.newChooseCheerCardItem.UniqueID;
                                }
                        }
                        NGUITools.SetActive(this.CheerButton.gameObject, true);
                        // Below the SUPPORTED_AMOUNT1 level, the disabled cheer group is shown
                        // instead of the icon. The click handler checks SUPPORT_LV_LIMIT
                        // separately.
                        if (currentItem.Level < ConstDataUtil.GetIVariable("SUPPORTED_AMOUNT1"))
                        {
                                NGUITools.SetActive(this.GroupCheerDisable, true);
                                NGUITools.SetActive(this.GroupCheerEnable, false);
                        }
                        else
                        {
                                NGUITools.SetActive(this.GroupCheerDisable, false);
                                NGUITools.SetActive(this.GroupCheerEnable, true);
                                if (currentItem.CardInfo != null)
                                {
                                        // The icon is updated only when the card has CardInfo;
                                        // otherwise it keeps what it last showed.
                                        this.CheerIcon.UpdateValue(new object[]
                                        {
                                                ModuleBase<CardModule>.Instance.FindCardByUID(uniqueID) 
                                        });
                                }
                        }
                        if (this.isInChooseCheerCard)
                        {
                                // Base Redraw has just set these marks from the slot index, so
                                // this hiding must come after base.Redraw to stick.
                                NGUITools.SetActive(this.leaderMark, false, false);
                                NGUITools.SetActive(this.supportMark, false, false);
                                NGUITools.SetActive(this.friendMask, false, false);
                        }
                        this.hpField.text = healthPoint.ToString();
                        this.atkField.text = attack.ToString();
                        this.defField.text = defence.ToString();
                }
                else
                {
                        // Empty slots hide the cheer button, undoing the activation in Awake.
                        NGUITools.SetActive(this.CheerButton.gameObject, false);
                }
        }

        private void OnCheerCardClick(GameObject go)
        {
                if (base.item == null || base.item.CurrentItem == null)
                {
                        return;
                }
                int levelLimit = ConstDataUtil.GetIVariable("SUPPORT_LV_LIMIT");
                // Under-level cards get message 1235 with the limit filled in, and no page opens.
                if (base.item.CurrentItem.Level < levelLimit)
                {
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(1235, new object[]
                        {
                                levelLimit
                        }));
                        return;
                }
                // On the guild war battle party page, the module flag is set and the GuildWar
                // entry is dropped from history before the cheer page opens.
                if (Singleton<UIManager>.Instance.CurrentPage == UIName.GuildWarViewBattleParty)
                {
                        ModuleBase<GuildWarModule>.Instance.isOpenGuildWarPartySelect = true;
                        Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
                }
                Singleton<UIManager>.Instance.OpenNextPage(UIName.SelectCheerCard, base.item.CurrentItem);
        }
}
