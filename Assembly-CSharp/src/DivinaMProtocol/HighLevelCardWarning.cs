/*
 * A confirmation dialog shown before a card upgrade. It fills the fertilizer slots with the given
 * cards at or above a configured intensity. On confirm it closes itself and then asks the upgrade
 * controller to run CardUpgrade. Button handlers are added in OnEnable and removed in OnDisable,
 * so each activation subscribes once and a disabled panel reacts to no clicks.
 */
namespace DivinaMProtocol
{
    using System.Collections.Generic;
    using UnityEngine;

    public class HighLevelCardWarning : UIViewContainer
    {
        public CardUpgradePanelController upgradeController;
        public UILabel Warningtext;
        public GameObject ConfirmBtn;
        public GameObject CancelBtn;
        public UISprite[] fertilizerSlots;
        public DNMIcon[] iconFertilizers;

        private void CardUpgrade(GameObject go)
        {
            this.ClosePanel(null);
            this.upgradeController.CardUpgrade(null);
        }

        private void ClosePanel(GameObject go)
        {
            Singleton<UIManager>.Instance.Close(this, false);
        }

        private void OnDisable()
        {
            UIEventListener.Get(this.ConfirmBtn).onClick -= new UIEventListener.VoidDelegate(this.CardUpgrade);
            UIEventListener.Get(this.CancelBtn).onClick -= new UIEventListener.VoidDelegate(this.ClosePanel);
        }

        private void OnEnable()
        {
            UIEventListener.Get(this.ConfirmBtn).onClick += new UIEventListener.VoidDelegate(this.CardUpgrade);
            UIEventListener.Get(this.CancelBtn).onClick += new UIEventListener.VoidDelegate(this.ClosePanel);
        }

        protected override void OnShow(object info)
        {
            List<CardItem> list = info as List<CardItem>;
            // Info that is not a List<CardItem> leaves the text and slots as they were.
            if (list != null)
            {
                // The boundary comes from a configured integer variable. The warning text embeds
                // it as display text, and the filter keeps cards whose intensity is at least that
                // value, e.g. boundary 5 keeps an intensity 5 card and drops a 4.
                int boundary = ConstDataUtil.GetIVariable(0xb3);
                this.Warningtext.text = ConstDataUtil.GetUIText(785, new object[] { ConstDataUtil.GetVariableText(3, boundary) });
                list = list.FindAll((CardItem card) => card.Data.n_INTENSITY >= boundary);
                this.upgradeController.UpdateFertilizers(this.iconFertilizers, this.fertilizerSlots, list.ToArray());
            }
        }

        public override string Title
        {
            get
            {
                return ConstDataUtil.GetUIText(560);
            }
        }
    }
}
