/*
 * Drop-down selector. The menu button toggles a submenu holding TypeListView; a selection change
 * writes the chosen MenuData's name to the label and raises OnSelectionChanged. While the menu is
 * open, a global press listener closes it on any press outside this object, and every path that
 * closes the menu also removes that listener. Assigning a new DataProvider redraws the list,
 * resets the selection to the first item and resizes the menu background.
 */
using System;
using System.Collections;
using UnityEngine;

public class TypeSelector : UIComponent
{
        public DNMText SortTypeField;

        public UIButton MenuBtn;

        public UIGridList TypeListView;

        public GameObject SubMenuView;

        public UISprite SubMenuBackground;

        /// <summary>
        /// Extra height added to the submenu background beyond its rows.
        /// </summary>
        public int MenuBackgroundPadding = 10;

        private UIGrid subMenuGrid;

        /// <summary>
        /// Guards OpenMenu and CloseMenu, so the global press handler is attached at most once and
        /// removed only when attached.
        /// </summary>
        private bool isOpenMenu;

        private IList dataProvider;

        public event Action<MenuData> OnSelectionChanged;

        public event Action OnMenuOpened;

        public event Action OnMenuClosed;

        public int SelectedIndex
        {
                get
                {
                        if (this.TypeListView == null)
                        {
                                // Without a list view, the index reads as 0.
                                return 0;
                        }
                        return this.TypeListView.SelectedIndex;
                }
                set
                {
                        this.TypeListView.SelectedIndex = value;
                }
        }

        public bool IsOpenMenu
        {
                get
                {
                        return this.isOpenMenu;
                }
        }

        private void OnEnable()
        {
                // Re-enabling refreshes the label and raises OnSelectionChanged again for the
                // current item.
                this.SortTypeChangedHandler();
        }

        private void OnDisable()
        {
                // Disabling closes the menu, so the global press handler does not stay attached
                // while the selector is hidden.
                this.CloseMenu();
        }

        public MenuData CurrentSortItem
        {
                get
                {
                        return this.TypeListView.SelectedItem as MenuData;
                }
        }

        public IList DataProvider
        {
                get
                {
                        return this.dataProvider;
                }
                set
                {
                        if (this.dataProvider == value)
                        {
                                // Reassigning the same list instance skips the redraw, even if its
                                // contents have changed.
                                return;
                        }
                        this.dataProvider = value;
                        this.Invalidate(false);
                }
        }

        protected override void Initialize()
        {
                UIEventListener.Get(this.MenuBtn.gameObject).onClick += new UIEventListener.VoidDelegate(this.MenuBtnClickHandler);
                this.TypeListView.OnSelectionChanged += new Action(this.SortTypeChangedHandler);
                // Called once at setup so the label matches the initial selection.
                this.SortTypeChangedHandler();
                this.subMenuGrid = this.TypeListView.GetComponent<UIGrid>();
        }

        protected override void Destroy()
        {
        }

        protected override void Redraw()
        {
                this.TypeListView.DataProvider = this.dataProvider;
                this.TypeListView.SelectedIndex = 0;
                this.TypeListView.Invalidate(true);
                this.TypeListView.Refresh(true);
                // A null provider is sized as one row.
                int itemCount = (this.TypeListView.DataProvider != null) ? this.TypeListView.DataProvider.Count : 1;
                // Background height is rows times cell height plus padding: 5 rows of 40 with
                // padding 10 gives 210.
                this.SubMenuBackground.height = (int)((float)this.subMenuGrid.cellHeight * (float)itemCount + (float)this.MenuBackgroundPadding);
        }

        private void MenuBtnClickHandler(GameObject go)
        {
                if (this.isOpenMenu)
                {
                        this.CloseMenu();
                }
                else
                {
                        this.OpenMenu();
                }
        }

        private void CloseMenu()
        {
                if (!this.isOpenMenu)
                {
                        return;
                }
                UIHelper.GlobalListener.onPress -= new UIEventListener.BoolDelegate(this.GlobalPressHandler);
                NGUITools.SetActive(this.SubMenuView.gameObject, false);
                this.isOpenMenu = false;
                if (this.OnMenuClosed != null)
                {
                        this.OnMenuClosed();
                }
        }

        private void SortTypeChangedHandler()
        {
                // The menu closes before the label changes, so picking an item also closes the
                // submenu.
                this.CloseMenu();
                // A selection that is not a MenuData leaves the label unchanged and raises no
                // event.
                MenuData menuData = this.TypeListView.SelectedItem as MenuData;
                if (menuData != null)
                {
                        this.SortTypeField.ResetText();
                        this.SortTypeField.AppendText(menuData.Name);
                        if (this.OnSelectionChanged != null)
                        {
                                this.OnSelectionChanged(menuData);
                        }
                }
        }

        private void OpenMenu()
        {
                if (this.isOpenMenu)
                {
                        return;
                }
                UIHelper.GlobalListener.onPress += new UIEventListener.BoolDelegate(this.GlobalPressHandler);
                NGUITools.SetActive(this.SubMenuView.gameObject, true);
                this.isOpenMenu = true;
                if (this.OnMenuOpened != null)
                {
                        this.OnMenuOpened();
                }
        }

        private void GlobalPressHandler(GameObject go, bool isPress)
        {
                if (isPress)
                {
                        GameObject lastPressed = UIHelper.LastPressed;
                        if (lastPressed != null)
                        {
                                // Walks from the pressed object up through its parents. A press on
                                // this selector or anything under it returns early and leaves the
                                // menu to the button and list handlers.
                                for (UnityEngine.Transform transform = lastPressed.transform; transform != null; transform = transform.parent)
                                {
                                        if (transform == base.cachedTransform)
                                        {
                                                return;
                                        }
                                }
                        }
                        // Any other press, including one with no recorded pressed object, closes
                        // the menu.
                        this.CloseMenu();
                }
        }
}
