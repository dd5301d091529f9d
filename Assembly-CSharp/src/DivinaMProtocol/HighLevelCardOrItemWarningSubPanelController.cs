/*
 * Shows a confirm dialog that lists cards or items and reports which button closed it. Show stores
 * a Data object only if it carries a list. After the show transition, OnShowLater checks the
 * inspector references, adds a renderer to the list's shared item prefab, turns the list into
 * renderer entries and fills the description. Each button records its state and calls End, which
 * closes this view and the parent panel. OnHideLater then runs the matching Data callback, and
 * Close resets the fields, removes the added prefab scripts and clears the UI.
 */
namespace DivinaMProtocol
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Confirm dialog listing cards or items. The callback for the pressed button runs only after
    /// the hide finishes.
    /// </summary>
    public class HighLevelCardOrItemWarningSubPanelController : UIViewContainer
    {
        public UISprite Background;
        public UISprite ListBackground;
        public DNMText DescriptionLabel;
        public UIButton ConfirmButton;
        public UIButton CancelButton;
        public UIList ResultUIList;
        public GameObject GroupTitle;
        public GameObject InnerPanel;
        /// <summary>
        /// Built by ParseData and handed to ResultUIList as its DataProvider. ClearVars empties it
        /// and sets it to null on each close.
        /// </summary>
        private List<GachaResultListItemRenderer.GachaResultData> CurrentItemRenderDataList;
        /// <summary>
        /// True only while this panel has added UIDragScrollView to the prefab.
        /// RemoveItemRenderScriptOnItemPrefab reads it so that a drag script the prefab already had
        /// is not removed.
        /// </summary>
        private bool AddedDragScrollView;
        /// <summary>
        /// Key passed to ConstDataUtil.GetIVariable. The value it returns then goes through
        /// GetIntensityWord to build the description text.
        /// </summary>
        public const int WarningIntensityThresoldID = 179;

        public HighLevelCardOrItemWarningSubPanelController()
        {
        }

        /// <summary>
        /// Checks the four references that later code uses without null checks. It stops at the
        /// first null, logs a warning and returns false.
        /// </summary>
        private bool EditorVarsCheck()
        {
            if (this.DescriptionLabel == null)
            {
                return this.ErrorLog("DescriptionLabel == null");
            }
            if (this.ConfirmButton == null)
            {
                return this.ErrorLog("ConfirmButton == null");
            }
            if (this.CancelButton == null)
            {
                return this.ErrorLog("CancelButton == null");
            }
            if (this.ResultUIList == null)
            {
                return this.ErrorLog("ResultUIList == null");
            }
            return true;
        }

        protected override void Awake()
        {
            base.Awake();
            // Handlers are added once in Awake, and Awake then hides the object until Show.
            this.AddConfirmButtonCallback(new UIEventListener.VoidDelegate(this.OnConfirmButtonClicked));
            this.AddCancelButtonCallback(new UIEventListener.VoidDelegate(this.OnCancelButtonClicked));
            NGUITools.SetActiveSelf(base.cachedGameObject, false);
        }

        /// <summary>
        /// Run from OnShowLater after Show has stored the input. A false result sends the panel
        /// down the ErrorToEnd path.
        /// </summary>
        private bool BeforeShowCheck()
        {
            if (!this.EditorVarsCheck())
            {
                return this.ErrorLog("Editor vars check fail.");
            }
            if (this.CurrentInputData == null)
            {
                return this.ErrorLog("input data type not correct.");
            }
            if (this.CurrentInputData.ResultListData == null)
            {
                return this.ErrorLog("ResultListData in input data is null.");
            }
            return true;
        }

        /// <summary>
        /// Expects ResultUIList and DescriptionLabel to be assigned, because it has no null checks
        /// of its own.
        /// </summary>
        private void ClearUI()
        {
            this.ResultUIList.DataProvider = null;
            this.DescriptionLabel.Text = string.Empty;
        }

        private void ClearVars()
        {
            if (this.CurrentItemRenderDataList != null)
            {
                this.CurrentItemRenderDataList.Clear();
                this.CurrentItemRenderDataList = null;
            }
            this.CurrentInputData = null;
            this.CurrentButtonState = ButtonState.None;
        }

        /// <summary>
        /// Runs after every hide and again from OnDestroy. It resets the state first, then removes
        /// the prefab scripts, then clears the list and the label.
        /// </summary>
        private void Close()
        {
            this.ClearVars();
            this.RemoveItemRenderScriptOnItemPrefab();
            this.ClearUI();
        }

        /// <summary>
        /// The only way out of the dialog, used by both buttons and by the error path. The Data
        /// callbacks run later, in OnHideLater.
        /// </summary>
        private void End()
        {
            UnityEngine.Debug.Log("enter End");
            Singleton<UIManager>.Instance.Close(base.GetComponent<UIView>(), false);
            // Closes this sub view and then the parent panel, so both go away with either button.
            Singleton<UIManager>.Instance.Close(UIName.HighLevelCardOrItemWarning, false);
        }

        /// <summary>
        /// Adds to the button's UIEventListener onClick. Does nothing when the button is unset, and
        /// RemoveCancelButtonCallback undoes it.
        /// </summary>
        public void AddCancelButtonCallback(UIEventListener.VoidDelegate callback)
        {
            if (this.CancelButton != null)
            {
                UIEventListener.Get(this.CancelButton.gameObject).onClick += callback;
            }
        }

        public void AddConfirmButtonCallback(UIEventListener.VoidDelegate callback)
        {
            if (this.ConfirmButton != null)
            {
                UIEventListener.Get(this.ConfirmButton.gameObject).onClick += callback;
            }
        }

        /// <summary>
        /// The input is stored before base.Show, so OnShowLater can read CurrentInputData once the
        /// transition ends.
        /// </summary>
        public override void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
        {
            UnityEngine.Debug.Log("Enter override show");
            HighLevelCardOrItemWarningSubPanelController.Data data2 = data as HighLevelCardOrItemWarningSubPanelController.Data;
            // Data that is missing or has no list is ignored without any message, and the panel
            // stays hidden.
            if ((data2 != null) && (data2.ResultListData != null))
            {
                this.CurrentInputData = data2;
                base.Show(data, callback, useTransition);
            }
        }

        /// <summary>
        /// Always returns false, so each check can fail with one return ErrorLog(...) statement.
        /// </summary>
        private bool ErrorLog(string errorLog)
        {
            UnityEngine.Debug.LogWarning(errorLog);
            return false;
        }

        /// <summary>
        /// Logs the warning and closes both panels. CurrentButtonState stays None, so no Data
        /// callback fires.
        /// </summary>
        private bool ErrorToEnd(string errorLog)
        {
            this.ErrorLog(errorLog);
            this.End();
            return false;
        }

        /// <summary>
        /// Returns false only if ShowResultList does, and OnShowLater treats that as a failed show.
        /// </summary>
        private bool Initial()
        {
            // The renderer and drag script are added to the shared prefab at runtime; Close
            // removes them with DestroyImmediate (the drag script only if it was added here), so
            // other lists that use this prefab are left unchanged.
            if (this.ResultUIList.itemRendererPrefab.GetComponent<HighLevelCardOrItemResultListItemRenderer>() == null)
            {
                this.ResultUIList.itemRendererPrefab.AddComponent<HighLevelCardOrItemResultListItemRenderer>();
            }
            if (this.ResultUIList.itemRendererPrefab.GetComponent<UIDragScrollView>() == null)
            {
                this.ResultUIList.itemRendererPrefab.AddComponent<UIDragScrollView>();
                this.AddedDragScrollView = true;
            }
            // Rebuilds CurrentItemRenderDataList from the input before ShowResultList hands it to
            // the list.
            this.ParseData();
            if (string.IsNullOrEmpty(this.CurrentInputData.ReplaceDescription))
            {
                // With no replacement text, the label's own template is filled with the intensity
                // word for the threshold.
                this.DescriptionLabel.UpdateText(new object[] { ConstDataUtil.GetIntensityWord(ConstDataUtil.GetIVariable(WarningIntensityThresoldID)) });
            }
            else
            {
                this.DescriptionLabel.Text = this.CurrentInputData.ReplaceDescription;
                // In custom text, $V1 is replaced with that same intensity word.
                this.DescriptionLabel.Text = this.DescriptionLabel.Text.Replace("$V1", ConstDataUtil.GetIntensityWord(ConstDataUtil.GetIVariable(WarningIntensityThresoldID)));
            }
            return this.ShowResultList();
        }

        /// <summary>
        /// The state must be set before End, because OnHideLater reads it to choose the Data
        /// callback.
        /// </summary>
        private void OnCancelButtonClicked(GameObject obj)
        {
            this.CurrentButtonState = ButtonState.Cancel;
            this.End();
        }

        /// <summary>
        /// The confirm path works the same way as cancel: the state is set first, then End.
        /// </summary>
        private void OnConfirmButtonClicked(GameObject obj)
        {
            this.CurrentButtonState = ButtonState.Confirm;
            this.End();
        }

        /// <summary>
        /// Runs Close so the scripts added to the shared prefab are removed even if the panel is
        /// destroyed without a hide.
        /// </summary>
        protected virtual void OnDestroy()
        {
            this.Close();
        }

        /// <summary>
        /// CurrentButtonState holds a single value, so at most one Data callback runs. With None,
        /// neither runs.
        /// </summary>
        protected override void OnHideLater()
        {
            base.OnHideLater();
            if (this.CurrentInputData != null)
            {
                // The state is read before Close resets it to None, so this order must stay.
                if ((this.CurrentButtonState == ButtonState.Confirm) && (this.CurrentInputData.OnConfirmButtonClicked != null))
                {
                    this.CurrentInputData.OnConfirmButtonClicked(this);
                }
                if ((this.CurrentButtonState == ButtonState.Cancel) && (this.CurrentInputData.OnCancelButtonClicked != null))
                {
                    this.CurrentInputData.OnCancelButtonClicked(this);
                }
            }
            this.Close();
        }

        /// <summary>
        /// BeforeShowCheck is evaluated first, so Initial never runs with a missing reference or
        /// missing input.
        /// </summary>
        protected override void OnShowLater()
        {
            base.OnShowLater();
            if (!this.BeforeShowCheck() || !this.Initial())
            {
                // On a failed check the panel closes itself; no button callback runs because the
                // state is still None.
                this.ErrorToEnd("Initial data failed.");
            }
        }

        /// <summary>
        /// Order is kept and unknown types are skipped. For example, [BaseCard, BaseItem] gives two
        /// entries: a Card entry with CardID and TextureID, then an Item entry with only ItemID.
        /// Always returns true.
        /// </summary>
        private bool ParseData()
        {
            this.CurrentItemRenderDataList = new List<GachaResultListItemRenderer.GachaResultData>();
            foreach (object result in this.CurrentInputData.ResultListData)
            {
                // Entries that are neither BaseCard nor BaseItem are dropped without notice.
                if (result is BaseCard)
                {
                    this.CurrentItemRenderDataList.Add(new GachaResultListItemRenderer.GachaResultData { ItemType = REWARD_ICON_TYPE.Card, ItemID = (result as BaseCard).CardID, ItemTextureID = (result as BaseCard).TextureID });
                }
                else if (result is BaseItem)
                {
                    this.CurrentItemRenderDataList.Add(new GachaResultListItemRenderer.GachaResultData { ItemType = REWARD_ICON_TYPE.Item, ItemID = (result as BaseItem).ItemID });
                }
            }
            return true;
        }

        /// <summary>
        /// Example: itemCount 1 gives a 700x500 background, a 150x150 list area and panel clip, and
        /// buttons at x = -140 and x = 140.
        /// </summary>
        private void ReallocateUI(int itemCount)
        {
            // Only the single-item layout is adjusted; other counts keep the prefab layout.
            switch (itemCount)
            {
                case 1:
                    this.Background.width = 700;
                    this.Background.height = 500;
                    this.Background.transform.localPosition = new Vector3(0f, 80f, 0f);
                    this.InnerPanel.transform.localPosition = new Vector3(0f, 100f, 0f);
                    this.ListBackground.width = 150;
                    this.ListBackground.height = 150;
                    this.ResultUIList.GetComponent<UIPanel>().SetRect(0f, 0f, 150f, 150f);
                    this.DescriptionLabel.transform.localPosition = new Vector3(0f, -20f, 0f);
                    this.ConfirmButton.transform.localPosition = new Vector3(-140f, -100f, 0f);
                    this.CancelButton.transform.localPosition = new Vector3(140f, -100f, 0f);
                    break;
            }
        }

        /// <summary>
        /// The second argument of DestroyImmediate allows destroying components on an asset, which
        /// the shared prefab can be. The method checks for null, so it can run from OnDestroy
        /// before the fields are set.
        /// </summary>
        private void RemoveItemRenderScriptOnItemPrefab()
        {
            if (this.ResultUIList != null)
            {
                if (this.ResultUIList.itemRendererPrefab != null)
                {
                    UnityEngine.Object.DestroyImmediate(this.ResultUIList.itemRendererPrefab.GetComponent<HighLevelCardOrItemResultListItemRenderer>(), true);
                    if (this.AddedDragScrollView)
                    {
                        UnityEngine.Object.DestroyImmediate(this.ResultUIList.itemRendererPrefab.GetComponent<UIDragScrollView>(), true);
                        this.AddedDragScrollView = false;
                    }
                }
            }
        }

        public void RemoveCancelButtonCallback(UIEventListener.VoidDelegate callback)
        {
            if (this.CancelButton != null)
            {
                UIEventListener.Get(this.CancelButton.gameObject).onClick -= callback;
            }
        }

        public void RemoveConfirmButtonCallback(UIEventListener.VoidDelegate callback)
        {
            if (this.ConfirmButton != null)
            {
                UIEventListener.Get(this.ConfirmButton.gameObject).onClick -= callback;
            }
        }

        /// <summary>
        /// Assigning the list is what shows the entries. Always returns true.
        /// </summary>
        private bool ShowResultList()
        {
            this.ResultUIList.DataProvider = this.CurrentItemRenderDataList;
            return true;
        }

        /// <summary>
        /// The panel has no title, so the getter returns null.
        /// </summary>
        public override string Title
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Set by the button handlers, read in OnHideLater and reset to None by ClearVars.
        /// </summary>
        public ButtonState CurrentButtonState { get; protected set; }

        private HighLevelCardOrItemWarningSubPanelController.Data CurrentInputData { get; set; }

        /// <summary>
        /// Input for Show. ResultListData must not be null, and each entry should be a BaseCard or
        /// a BaseItem. The callbacks receive this controller after the hide.
        /// </summary>
        public class Data
        {
            public string ReplaceDescription { get; set; }

            public IList<object> ResultListData { get; set; }

            public Action<UIView> OnConfirmButtonClicked { get; set; }

            public Action<UIView> OnCancelButtonClicked { get; set; }
        }

        public enum ButtonState
        {
            None,
            Confirm,
            Cancel
        }
    }
}
