/*
 * Base renderer for a party slot bound to a CardSlot. Setting Data moves the OnVariablesChanged
 * subscription from the old slot to the new one, so any later change to the slot redraws this
 * renderer; Destroy removes the subscription. Redraw fills in the card info or clears it, places
 * the leader, support and friend marks by list position, and dims slots that are not enabled. Only
 * enabled slots pass clicks on to the list view.
 */
using System;
using UnityEngine;

public class SmallPartyMemberItemRenderer : AbstractItemRenderer
{
        public UITextureLoader chestLoader;

        public UILabel levelField;

        public UILabel nameField;

        public UILabel labelGuildWarIndex;

        public ElementIcon cardElementIcon;

        public UISprite CardRoleType;

        public GameObject infoView;

        public GameObject leaderMark;

        public GameObject supportMark;

        public GameObject friendMask;

        protected CardSlot item;

        private ColorController colorController;

        public override object Data
        {
                set
                {
                        base.Data = value;
                        if (this.item != null)
                        {
                                // Unhooking the previous slot first stops a reused renderer from
                                // redrawing for a slot it no longer shows.
                                this.item.OnVariablesChanged -= new Action(this.Invalidate);
                        }
                        this.item = (base.data as CardSlot);
                        if (this.item != null)
                        {
                                this.item.OnVariablesChanged += new Action(this.Invalidate);
                        }
                        this.Invalidate(false);
                }
        }

        protected override void Initialize()
        {
                // A ColorController is added when the object has none, so Redraw always has one to
                // tint with.
                this.colorController = base.GetComponent<ColorController>();
                if (this.colorController == null)
                {
                        this.colorController = base.gameObject.AddComponent<ColorController>();
                }
                // The chest texture loader shows the LoadingMark prefab from Resources while it
                // loads.
                this.chestLoader.loadingPrefab = Resources.Load<GameObject>("LoadingMark");
        }

        private void OnClick()
        {
                if (this.item != null && this.item.IsEnable)
                {
                        this.listView.DispatchItemClick(this.item);
                }
        }

        protected override void Destroy()
        {
                if (this.item != null)
                {
                        this.item.OnVariablesChanged -= new Action(this.Invalidate);
                        this.item = null;
                }
        }

        protected override void Redraw()
        {
                if (this.item != null && this.item.CurrentItem != null)
                {
                        NGUITools.SetActive(this.infoView, true, false);
                        CardItem currentItem = this.item.CurrentItem;
                        this.chestLoader.Load(AssetHelper.GetChestPath(currentItem.CardID, currentItem.IconTextureID));
                        // The level comes from the slot, while the name, element and icons come
                        // from the card.
                        this.levelField.text = this.item.Level.ToString();
                        this.nameField.text = currentItem.GetCardName();
                        this.cardElementIcon.Type = (int)currentItem.Element;
                        this.CardRoleType.spriteName = ConstDataUtil.GetClassIconName((DivinaMProtocol.RoleType)((byte)currentItem.Data.n_ROLE_TYPE), currentItem.Data.n_MAGICAREA);
                }
                else
                {
                        NGUITools.SetActive(this.infoView, false, false);
                        // Empty slots hide the info view and stop any chest texture load.
                        this.chestLoader.UnloadAndStop();
                }
                if (this.item != null)
                {
                        // Position decides the mark: index 0 is leader, 3 is support and 4 is
                        // friend.
                        NGUITools.SetActive(this.leaderMark, this.DataIndex == 0, false);
                        NGUITools.SetActive(this.supportMark, this.DataIndex == 3, false);
                        NGUITools.SetActive(this.friendMask, this.DataIndex == 4, false);
                }
                // Guild war slots drop the support and friend marks and, when the label exists,
                // show a 1-based position, so index 0 reads 1.
                if (this.item != null && this.item.IsGuildWar)
                {
                        NGUITools.SetActive(this.supportMark, false, false);
                        NGUITools.SetActive(this.friendMask, false, false);
                        if (this.labelGuildWarIndex)
                        {
                                this.labelGuildWarIndex.text = (this.DataIndex + 1).ToString();
                        }
                }
                if (this.item == null || this.item.IsEnable)
                {
                        this.colorController.ResetColor();
                }
                else
                {
                        // Disabled slots are tinted a quarter-strength grey with quarter alpha; a
                        // null slot keeps the normal colour.
                        this.colorController.ChangeColor(new Color(0.25f, 0.25f, 0.25f, 0.25f));
                }
        }

        private void InfoBtnClickHandler()
        {
                base.SendMessageUpwards("ShowMemberInfo", this.data);
        }
}
