/*
 * Age gate shown before the paid store. Each of the three range buttons stores a diamond limit on
 * PayStoreModule and tests it with CheckDiamondLimit(0). A failed check only shows a message.
 * Otherwise the first two ranges ask for confirmation through a two-button box, and the third goes
 * straight on. ParentCheckHandler is the common exit: it trims guild war history, opens the store
 * as a page in the "4Main" scene or as a popup elsewhere, and closes this view.
 */
using UnityEngine;

public class AgeRequirementController : UIViewContainer
{
        [SerializeField]
        private UIButton range1Btn;

        [SerializeField]
        private UIButton range2Btn;

        [SerializeField]
        private UIButton range3Btn;

        [SerializeField]
        private UIButton termsOfStoreBtn;

        [SerializeField]
        private DNMText range1Field;

        [SerializeField]
        private DNMText range2Field;

        public override string Title
        {
                get
                {
                        // The title is the GameObject's name.
                        return base.name;
                }
        }

        protected override void Start()
        {
                base.Start();
                EventDelegate.Set(this.range1Btn.onClick, new EventDelegate.Callback(this.Range1BtnClickHandler));
                EventDelegate.Set(this.range2Btn.onClick, new EventDelegate.Callback(this.Range2BtnClickHandler));
                EventDelegate.Set(this.range3Btn.onClick, new EventDelegate.Callback(this.Range3BtnClickHandler));
                EventDelegate.Set(this.termsOfStoreBtn.onClick, new EventDelegate.Callback(this.TermsOfStoreBtnClickHandler));
                // The two range labels are filled from the same variables, 262 and 263, that the
                // first two buttons pass as limits, so each label matches its button's limit.
                this.range1Field.UpdateText(new object[]
                {
                        ConstDataUtil.GetIVariable(262)
                });
                this.range2Field.UpdateText(new object[]
                {
                        ConstDataUtil.GetIVariable(263)
                });
        }

        private void Range1BtnClickHandler()
        {
                this.CheckAndOpenStore(ConstDataUtil.GetIVariable(262), true);
        }

        private void Range2BtnClickHandler()
        {
                this.CheckAndOpenStore(ConstDataUtil.GetIVariable(263), true);
        }

        private void Range3BtnClickHandler()
        {
                // The third range passes -1 as the limit and skips the confirmation box.
                this.CheckAndOpenStore(-1, false);
        }

        private void TermsOfStoreBtnClickHandler()
        {
                Application.OpenURL(Config.TermsOfStoreUrl);
        }

        private void CheckAndOpenStore(int limit, bool checkParent = false)
        {
                // The limit is written before the check, so CheckDiamondLimit(0) tests against the
                // newly chosen range. The value stays set on the module after this view closes.
                ModuleBase<PayStoreModule>.Instance.DiamondLimit = limit;
                // When the check returns true, the store is not opened and this view stays open.
                if (ModuleBase<PayStoreModule>.Instance.CheckDiamondLimit(0))
                {
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(980));
                }
                else if (checkParent)
                {
                        ButtonParam buttonParam = new ButtonParam();
                        buttonParam.buttonText = ConstDataUtil.GetUIText(978);
                        // Confirm continues into the store through ParentCheckHandler; Cancel
                        // closes this view without opening the store.
                        buttonParam.buttonCallback = new UIEventListener.VoidDelegate(this.ParentCheckHandler);
                        buttonParam.buttonType = ButtonParam.MessageBoxButtonType.Confirm;
                        ButtonParam buttonParam2 = new ButtonParam();
                        buttonParam2.buttonText = ConstDataUtil.GetUIText(979);
                        buttonParam2.buttonCallback = new UIEventListener.VoidDelegate(this.CancelHandler);
                        buttonParam2.buttonType = ButtonParam.MessageBoxButtonType.Cancel;
                        MessageBoxShower messageBoxShower = new MessageBoxShower(ConstDataUtil.GetUIText(976), new ButtonParam[]
                        {
                                buttonParam,
                                buttonParam2
                        });
                        messageBoxShower.SetTitle(ConstDataUtil.GetUIText(977), Color.red);
                        DNMTools.ShowMessage(messageBoxShower, true, false);
                }
                else
                {
                        // Passing null is fine, because the handler never reads its GameObject
                        // argument.
                        this.ParentCheckHandler(null);
                }
        }

        private void CancelHandler(GameObject go)
        {
                Singleton<UIManager>.Instance.Close(this, false);
        }

        private void ParentCheckHandler(GameObject go)
        {
                switch (Singleton<UIManager>.Instance.CurrentPage)
                {
                // On the guild war page itself nothing is removed. Only its sub-views drop the
                // GuildWar entry from history before the store opens.
                case UIName.GuildWar:
                        break;
                case UIName.GuildWarViewMain:
                case UIName.GuildWarViewJoinBattle:
                case UIName.GuildWarViewOpponentList:
                case UIName.GuildWarViewRankList:
                case UIName.GuildWarViewRewardRank:
                case UIName.GuildWarViewRewardDaily:
                case UIName.GuildWarViewBattleParty:
                        Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
                        break;
                }
                if (Application.loadedLevelName == "4Main")
                {
                        Singleton<UIManager>.Instance.OpenNextPage(UIName.PayStore, null);
                }
                else
                {
                        Singleton<UIManager>.Instance.Popup(UIName.PayStorePopup, null, false, false, false);
                }
                // This view closes after the store is opened, on both paths.
                Singleton<UIManager>.Instance.Close(this, false);
        }
}
