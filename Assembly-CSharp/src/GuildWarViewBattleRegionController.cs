/*
 * Lets the player pick three guild war battle regions and then confirm a sign-up. All three
 * selectors draw on one shared menu list held by GuildWarModule. A selection change writes its
 * slot into the module with ChangeBattleRegion, and UpdateUIView then reads every slot back from
 * selectBattleRegion. Confirming does not send anything at once: it opens a confirmation popup,
 * and only that popup's confirm button closes this view and calls SendSignUpData. Once the sign-up
 * finishes, the page controller's main view is refreshed.
 */
using UnityEngine;

using DivinaMProtocol.C2SInGame;
using DivinaMProtocol.Common;

public class GuildWarViewBattleRegionController : UIViewContainer
{
	/// <summary>
	/// Set in OnShow only when the module has a page controller; otherwise it keeps any earlier
	/// value or stays null. OnSignUpFinish reads it to refresh the main page.
	/// </summary>
	private GuildWarPageController m_pageControlOption;

	public TypeSelector selectorBattleRegion1;
	public TypeSelector selectorBattleRegion2;
	public TypeSelector selectorBattleRegion3;

	public UIGridList gridListBattleRegion1;
	public UIGridList gridListBattleRegion2;
	public UIGridList gridListBattleRegion3;

	public UIButton btnConfirm;
	public UIButton btnCancle;

	/// <summary>
	/// These five colliders are switched together by allColliderEnabled, so while one dropdown is
	/// open only that dropdown receives input.
	/// </summary>
	public BoxCollider colliderBattleRegion1;
	public BoxCollider colliderBattleRegion2;
	public BoxCollider colliderBattleRegion3;
	public BoxCollider colliderConfirm;
	public BoxCollider colliderCancle;

	public override string Title
	{
		get
		{
			return ConstDataUtil.GetUIText(1007);
		}
	}

	/// <summary>
	/// The menu open/close and button handlers are attached once here and never removed. The
	/// selection handlers are attached per show in OnShow and detached in OnHideLater.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		selectorBattleRegion1.OnMenuOpened += OnBattleRegion1OnMenuOpened;
		selectorBattleRegion1.OnMenuClosed += OnBattleRegion1OnMenuClosed;
		selectorBattleRegion2.OnMenuOpened += OnBattleRegion2OnMenuOpened;
		selectorBattleRegion2.OnMenuClosed += OnBattleRegion2OnMenuClosed;
		selectorBattleRegion3.OnMenuOpened += OnBattleRegion3OnMenuOpened;
		selectorBattleRegion3.OnMenuClosed += OnBattleRegion3OnMenuClosed;
		UIEventListener.Get(btnConfirm.gameObject).onClick += OnConfirmClick;
		UIEventListener.Get(btnCancle.gameObject).onClick += OnCancleClick;
	}

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnShow(object a_info)
	{
		if (ModuleBase<GuildWarModule>.Instance.pageController != null)
		{
			m_pageControlOption = ModuleBase<GuildWarModule>.Instance.pageController;
		}
		// All three selectors share the same menu list, so every slot offers the same choices.
		selectorBattleRegion1.DataProvider = ModuleBase<GuildWarModule>.Instance.listBattleRegionMenu;
		selectorBattleRegion2.DataProvider = ModuleBase<GuildWarModule>.Instance.listBattleRegionMenu;
		selectorBattleRegion3.DataProvider = ModuleBase<GuildWarModule>.Instance.listBattleRegionMenu;
		selectorBattleRegion1.OnSelectionChanged += OnBattleRegion1SelectionChanged;
		selectorBattleRegion2.OnSelectionChanged += OnBattleRegion2SelectionChanged;
		selectorBattleRegion3.OnSelectionChanged += OnBattleRegion3SelectionChanged;
		// UpdateUIView removes and re-adds the selection handlers just attached above, so each
		// handler ends up subscribed exactly once.
		UpdateUIView();

	}

	protected override void OnShowLater()
	{

	}
	
	/// <summary>
	/// Detaches the selection handlers before the data providers are cleared, so clearing cannot
	/// reach ChangeBattleRegion.
	/// </summary>
	protected override void OnHideLater()
	{
		selectorBattleRegion1.OnSelectionChanged -= OnBattleRegion1SelectionChanged;
		selectorBattleRegion2.OnSelectionChanged -= OnBattleRegion2SelectionChanged;
		selectorBattleRegion3.OnSelectionChanged -= OnBattleRegion3SelectionChanged;
		selectorBattleRegion1.DataProvider = null;
		selectorBattleRegion2.DataProvider = null;
		selectorBattleRegion3.DataProvider = null;
	}

	private void UpdateUIView()
	{
		// Handlers are detached while the indexes are pushed back into the selectors. Any
		// OnSelectionChanged raised by that assignment therefore cannot call ChangeBattleRegion
		// again or recurse into this method.
		selectorBattleRegion1.OnSelectionChanged -= OnBattleRegion1SelectionChanged;
		selectorBattleRegion2.OnSelectionChanged -= OnBattleRegion2SelectionChanged;
		selectorBattleRegion3.OnSelectionChanged -= OnBattleRegion3SelectionChanged;
		// Slots 0, 1 and 2 of selectBattleRegion map to selectors 1, 2 and 3. All three are
		// re-read after any change, so the selectors show whatever the module holds for every
		// slot.
		selectorBattleRegion1.SelectedIndex = ModuleBase<GuildWarModule>.Instance.selectBattleRegion[0];
		selectorBattleRegion2.SelectedIndex = ModuleBase<GuildWarModule>.Instance.selectBattleRegion[1];
		selectorBattleRegion3.SelectedIndex = ModuleBase<GuildWarModule>.Instance.selectBattleRegion[2];
		// Invalidate(true) makes each grid list redraw for the new selection.
		gridListBattleRegion1.Invalidate(true);
		gridListBattleRegion2.Invalidate(true);
		gridListBattleRegion3.Invalidate(true);
		selectorBattleRegion1.OnSelectionChanged += OnBattleRegion1SelectionChanged;
		selectorBattleRegion2.OnSelectionChanged += OnBattleRegion2SelectionChanged;
		selectorBattleRegion3.OnSelectionChanged += OnBattleRegion3SelectionChanged;
	}

	private void OnBattleRegion1SelectionChanged(MenuData a_menuData)
	{
		// Slot indexes are zero-based. For example, picking an entry in the second selector calls
		// ChangeBattleRegion(1, thatIndex).
		ModuleBase<GuildWarModule>.Instance.ChangeBattleRegion(0, selectorBattleRegion1.SelectedIndex);
		UpdateUIView();
	}
	private void OnBattleRegion2SelectionChanged(MenuData a_menuData)
	{
		ModuleBase<GuildWarModule>.Instance.ChangeBattleRegion(1, selectorBattleRegion2.SelectedIndex);
		UpdateUIView();
	}
	private void OnBattleRegion3SelectionChanged(MenuData a_menuData)
	{
		ModuleBase<GuildWarModule>.Instance.ChangeBattleRegion(2, selectorBattleRegion3.SelectedIndex);
		UpdateUIView();
	}

	private void OnBattleRegion1OnMenuOpened()
	{
		// Turns off all five colliders and then turns back on only this selector's collider, so
		// taps on other regions or on the confirm and cancel buttons are ignored while this menu
		// is open.
		allColliderEnabled = false;
		colliderBattleRegion1.enabled = true;
	}
	private void OnBattleRegion2OnMenuOpened()
	{
		allColliderEnabled = false;
		colliderBattleRegion2.enabled = true;
	}
	private void OnBattleRegion3OnMenuOpened()
	{
		allColliderEnabled = false;
		colliderBattleRegion3.enabled = true;
	}
	private void OnBattleRegion1OnMenuClosed()
	{
		// Closing any menu re-enables all five colliders.
		allColliderEnabled = true;
	}
	private void OnBattleRegion2OnMenuClosed()
	{
		allColliderEnabled = true;
	}
	private void OnBattleRegion3OnMenuClosed()
	{
		allColliderEnabled = true;
	}
	/// <summary>
	/// Write-only property that applies one enabled state to every region, confirm and cancel
	/// collider.
	/// </summary>
	private bool allColliderEnabled
	{
		set
		{
			colliderBattleRegion1.enabled = value;
			colliderBattleRegion2.enabled = value;
			colliderBattleRegion3.enabled = value;
			colliderConfirm.enabled = value;
			colliderCancle.enabled = value;
		}
	}

	/// <summary>
	/// The cancel button in the popup has no callback, so choosing it leaves this view open and
	/// sends nothing.
	/// </summary>
	private void OnConfirmClick(GameObject a_gameObject)
	{
		ButtonParam ButtonConfirm = new ButtonParam();
		ButtonConfirm.buttonText = ConstDataUtil.GetUIText(522);
		ButtonConfirm.buttonCallback = (goo =>
		                                {
			// The view is closed before the sign-up request goes out. The result is handled by
			// OnSignUpFinish, which goes through the cached page controller.
			Singleton<UIManager>.Instance.Close(UIName.GuildWarViewBattleRegion);
			ModuleBase<GuildWarModule>.Instance.SendSignUpData(OnSignUpFinish);
		});
		ButtonParam ButtonCancle = new ButtonParam();
		ButtonCancle.buttonText = ConstDataUtil.GetUIText(523);

		string message = ConstDataUtil.GetUIText(1258);

		Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(message, ButtonConfirm, ButtonCancle));
	}

	private void OnSignUpFinish()
	{
		m_pageControlOption.RefreshMain();
	}
	
	/// <summary>
	/// Closes the view without sending anything; the region choices already written by
	/// ChangeBattleRegion stay in the module.
	/// </summary>
	private void OnCancleClick(GameObject a_gameObject)
	{
		Singleton<UIManager>.Instance.Close(UIName.GuildWarViewBattleRegion);
	}
}
