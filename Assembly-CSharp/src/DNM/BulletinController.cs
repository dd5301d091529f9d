/*
 * Shows the online bulletin in a web view. The web view stays disabled during OnShow and loads
 * Config.BulletinURL only in OnShowLater, which also hides the other views. OnHide blanks and
 * disables the web view and restores those views. While this view is shown it listens to
 * UIManager's ShowEndEvent and brings itself to the front whenever any view finishes showing, and
 * OnHide removes that listener.
 */
namespace DNM
{
    using UnityEngine;
    using Hotfix_LT.Data;

    public class BulletinController : UIViewContainer
    {
		public DNMWebView webView;
        public UIButton closeBtn;
        private UIName lastPage;

        public override string Title
        {
            get { return string.Empty; }
        }

        protected override void OnShow(object info)
        {
            this.webView.enabled = false;
            // Removed again in OnHide; the two must stay paired or the handler keeps firing after
            // this view closes.
            Singleton<UIManager>.Instance.ShowEndEvent += this.ShowOtherHandler;
        }

        protected override void OnShowLater()
        {
            this.webView.enabled = true;
            webView.LoadURL(Config.BulletinURL);
            Singleton<UIManager>.Instance.ActiveOtherView(this, false);
        }

        protected override void OnReset()
        {
            this.webView.enabled = false;
        }

        protected override void OnHide()
        {
            Singleton<UIManager>.Instance.ShowEndEvent -= this.ShowOtherHandler;
            webView.ShowBlank();
            this.webView.enabled = false;
            Singleton<UIManager>.Instance.ActiveOtherView(this, true);
        }

        protected override void Awake()
        {
            EventDelegate.Add(this.closeBtn.onClick, this.CloseBtnClickHandler);
            base.Awake();
        }

        private void CloseBtnClickHandler()
        {
			this.webView.enabled = false;
		    Singleton<UIManager>.Instance.Close(UIName.Bulletin);
        }

        private void ShowOtherHandler(UIView view)
        {
            Singleton<UIManager>.Instance.BringToFront(this);
        }
    }
}
