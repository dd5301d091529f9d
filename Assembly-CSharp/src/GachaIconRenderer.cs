/*
 * Shows one gacha entry in a list: its icon, its name and a badge with how many draws the player's
 * coins can pay for. Setting Data moves a player-data-changed subscription to the new entry, so
 * the badge refreshes when coins change. Redraw reloads the icon, name and badge, and dims the
 * item when it is not selected. A click selects the item in its list view and then dispatches the
 * click.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;

public class GachaIconRenderer : AbstractItemRenderer
{
    public UITextureLoader loader;
    public NotifyMark notifyMark;
    public UIButton button;
    public UILabel nameField;
    public ColorController colorController;
    public Color disableColor;

    private GachaActivityItem info;

    override protected void Awake()
    {
        base.Awake();

        EventDelegate.Add(button.onClick, ClickHandler);
    }

    override public object Data
    {
        set {
            // Unsubscribing from the old entry first keeps only one handler on a reused renderer.
            if (info != null)
                ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= UpdateInfoCount;

            info = value as GachaActivityItem;
            base.Data = info;

            if (info != null)
                ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged += UpdateInfoCount;
        }
    }

    override protected void Redraw()
    {
        HideCount();
        if (info != null)
        {
            // Stops any icon load still running before the new one starts.
            if (loader.IsRunning)
            {
                loader.UnloadAndStop();
            }
            loader.Load(AssetHelper.GetIconPath(info.DataRef.s_ICON));

            nameField.text = ConstDataUtil.GetGachaName(info.DataRef.n_ID);

            UpdateInfoCount();
        }
        else
        {
            loader.UnloadAndStop();
        }

        if (!selected)
        {
            colorController.ChangeColor(disableColor);
        }
        else
        {
            colorController.ResetColor();
        }
    }

    private void UpdateInfoCount()
    {
        // Only FP and CP coins get a count; other types return without changing the badge.
        if (info.CoinType == GachaCoinType.FP || info.CoinType == GachaCoinType.CP)
        {
            int haveTimes = 0;
            int playerPoint = ModuleBase<GachaModule>.Instance.GetPlayerCoin(info.CoinType);
            try
            {
                // Integer division rounds down, so 250 coins at price 100 gives 2. A zero price
                // throws, is logged and leaves 0, which hides the badge.
                haveTimes = playerPoint / info.DataRef.n_COIN;
            }
            catch (System.DivideByZeroException)
            {
                Debug.LogWarning("轉蛋價格為零, id=" + info.DataRef.n_ID);
            }

            // The badge is hidden when no full draw can be paid for.
            if (haveTimes > 0)
                ShowCount(haveTimes);
            else
                HideCount();
            return;
        }
    }

    private void ClickHandler()
    {
        listView.SelectedIndex = DataIndex;
        listView.DispatchItemClick(data);
    }

    private void HideCount()
    {
        notifyMark.Stop();
        NGUITools.SetActive(notifyMark.gameObject, false);
    }

    private void ShowCount(int count)
    {
        NGUITools.SetActive(notifyMark.gameObject, true);
        notifyMark.Show(count);
    }

    override protected void OnDestroy()
    {
        base.OnDestroy();
        // Stops the module from calling this renderer after it is destroyed.
        ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= UpdateInfoCount;
    }
}
