/*
 * Slides the list's item renderers along x with staggered parallel tweens. Open, Close and
 * UpdateSceneList each build one ParallelOperation holding a PosXOperation for every active item,
 * and keep it in effect, which IsPlaying reads and StopEffect halts. Open and Close stop any
 * running effect first. Close shows only the item whose data index equals selectedIndex and hides
 * the rest.
 */
using UnityEngine;

public class UISceneList : UISimpleList
{
    private const float HIDE_POSX = -128f;
    private const float SHOW_POSX = 0f;

    protected override void Awake()
    {
        base.Awake();

        IsAutoHide = true;
    }

    public float Duration = 0.2f;

    public float Delay = 0.075f;

    /// <summary>
    /// False when no effect has been started yet.
    /// </summary>
    public bool IsPlaying
    {
        get { return effect != null ? effect.IsRunning : false; }
    }

    private IOperation effect;

    private bool isOpened;

    public bool IsOpened
    {
        get { return isOpened; }
    }

    /// <summary>
    /// With isImmediately set, the items are placed at once with no tween, and inactive items are
    /// moved too.
    /// </summary>
    public void Open(bool isImmediately = false)
    {
        if (IsPlaying)
            StopEffect();
        isOpened = true;

        if (!isImmediately)
        {
            ParallelOperation open_effect = new ParallelOperation();

            // Every renderer must be an AreaSceneItemRenderer; any other type becomes null from
            // the as cast and throws on item.gameObject.
            for (int i = 0, len = itemRendererList.Count; i < len; i++)
            {
                AreaSceneItemRenderer item = itemRendererList[i] as AreaSceneItemRenderer;
                if (!item.gameObject.activeSelf)
                    continue;

                PosXOperation open_item_effect = new PosXOperation(item.gameObject, Duration);
                // Each tween starts from the item's current x. Its delay grows with the item's
                // list index, and inactive items still count toward that index, so with Delay
                // 0.075 the item at index 4 starts 0.3 seconds after the first.
                open_item_effect.IsFromTarget = true;
                open_item_effect.ToValue = SHOW_POSX;
                open_item_effect.Delay = i * Delay;

                item.Show();

                open_effect.Add(open_item_effect);
            }

            effect = open_effect;
            effect.Execute(null);
        }
        else
        {
            foreach (AbstractItemRenderer item in itemRendererList)
            {
                Vector3 item_pos = item.CachedTransform.localPosition;
                item_pos.x = SHOW_POSX;
                item.CachedTransform.localPosition = item_pos;
            }
        }
    }

    public void Close()
    {
        if (IsPlaying)
            StopEffect();

        ParallelOperation close_effect = new ParallelOperation();

        for (int i = 0, len = itemRendererList.Count; i < len; i++)
        {
            AreaSceneItemRenderer item = itemRendererList[i] as AreaSceneItemRenderer;
            if (!item.gameObject.activeSelf)
                continue;

            PosXOperation close_item_effect = new PosXOperation(item.gameObject, Duration);
            close_item_effect.IsFromTarget = true;
            close_item_effect.Delay = i * Delay;

            if (item.DataIndex == selectedIndex)
            {
                item.Show();
                close_item_effect.ToValue = SHOW_POSX;
            }
            else
            {
                item.Hide();
                close_item_effect.ToValue = SHOW_POSX;
            }

            close_effect.Add(close_item_effect);
        }
        // isOpened is cleared as soon as the closing tween starts, not when it finishes.
        isOpened = false;

        effect = close_effect;
        effect.Execute(null);
    }

    private void StopEffect()
    {
        // Clearing effect afterwards makes IsPlaying report false.
        if (effect == null)
            return;
        effect.Stop();
        effect = null;
    }

    public void UpdateSceneList()
    {
        // Show or hide is re-applied to each active item by comparing its DataIndex with
        // selectedIndex.
        ParallelOperation open_effect = new ParallelOperation();

        for (int i = 0, len = itemRendererList.Count; i < len; i++)
        {
            AreaSceneItemRenderer item = itemRendererList[i] as AreaSceneItemRenderer;
            if (!item.gameObject.activeSelf)
                continue;

            PosXOperation open_item_effect = new PosXOperation(item.gameObject, Duration);

            if (item.DataIndex == selectedIndex)
            {
                item.Show();
            }
            else
            {
                item.Hide();
            }
            
            open_effect.Add(open_item_effect);
        }
        
        effect = open_effect;
        effect.Execute(null);
    }
}
