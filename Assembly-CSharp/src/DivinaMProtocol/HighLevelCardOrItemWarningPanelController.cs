/*
 * A warning panel container that picks one of six prepared sub-views by how many results it is
 * given. It shows that sub-view with the same data, callback and transition flag. The base Show
 * always runs first. The sub-view is chosen only when the data is a
 * HighLevelCardOrItemWarningSubPanelController.Data with a non-null result list.
 */
namespace DivinaMProtocol
{
    using System;

    public class HighLevelCardOrItemWarningPanelController : UIViewContainer
    {
        public const int WarningIntensityThresoldID = 179;
        public UIView UIViewOneItem;
        public UIView UIViewTwoItems;
        public UIView UIViewThreeItems;
        public UIView UIViewFourItems;
        public UIView UIViewFiveItems;
        public UIView UIViewMoreThenFiveItems;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
        {
            UnityEngine.Debug.Log("Enter override show");
            base.Show(data, callback, useTransition);
            HighLevelCardOrItemWarningSubPanelController.Data inputData = data as HighLevelCardOrItemWarningSubPanelController.Data;
            if ((inputData == null) || (inputData.ResultListData == null))
            {
                return;
            }
            UIView subView = null;
            // Counts one to five map to their own view. Any other count, such as 7 and also 0,
            // falls to UIViewMoreThenFiveItems.
            switch (inputData.ResultListData.Count)
            {
                case 1:
                    subView = this.UIViewOneItem;
                    break;
                case 2:
                    subView = this.UIViewTwoItems;
                    break;
                case 3:
                    subView = this.UIViewThreeItems;
                    break;
                case 4:
                    subView = this.UIViewFourItems;
                    break;
                case 5:
                    subView = this.UIViewFiveItems;
                    break;
                default:
                    subView = this.UIViewMoreThenFiveItems;
                    break;
            }
            // The sub-view's GameObject is switched on before its Show is called with the
            // unchanged arguments.
            subView.gameObject.SetActive(true);
            subView.Show(data, callback, useTransition);
        }

        public override string Title
        {
            get
            {
                return null;
            }
        }
    }
}
