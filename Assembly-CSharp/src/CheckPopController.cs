/*
 * Quantity picker popup: a slider, plus and minus buttons and a number field choose a count, and
 * the total shown is unit price times count. OnShow reads a CheckPopupParam<BaseItem> for the
 * name, maximum, unit price, message type and button handlers, and resets the slider to 0. Update
 * polls the slider each frame, maps it to a count with CaculateSellNum, and rewrites the number
 * field and price. Typed numbers are clamped and pushed back to the slider, while bSliderChange
 * and bInputChange keep the two controls from echoing each other. Callers read the result through
 * GetSelectNum.
 */
using System;
using UnityEngine;

public class CheckPopController : UIView
{
    /// <summary>
    /// The slider's 0 to 1 value is scaled to integer units from 0 to 1000 for the count lookup.
    /// </summary>
    private const int StandardValue = 1000;

    public GameObject OkButton;

    public GameObject CancelButton;

    public UILabel ItemName;

    public UILabel MinSell;

    public UILabel MaxSell;

    public UILabel SellPrice;

    public UILabel MediateText;

    public UISlider NumSlider;

    public UILabel Title;

    public UILabel MsgText;

    public UIButton increaseButton;

    public UIButton decreaseButton;

    public UIInput numberInput;

    /// <summary>
    /// 每个数量对应的滑块区间
    /// </summary>
    private int NumRange;

    /// <summary>
    /// 物品的单价
    /// </summary>
    private int ItemPrice;

    /// <summary>
    /// 滑块每一步的增量
    /// </summary>
    private float rangePerStep;

    /// <summary>
    /// Set by OnSliderChange so that the following OnInputChange does not move the slider back.
    /// </summary>
    private bool bSliderChange;

    /// <summary>
    /// Set while OnInputChange runs, so OnSliderChange ignores the slider change it causes.
    /// </summary>
    private bool bInputChange;

    /// <summary>
    /// 上一次输入的值
    /// </summary>
    private int lastInputValue;

    /// <summary>
    /// 默认的最小数量
    /// </summary>
    private int MinNum = 1;

    /// <summary>
    /// 默认的最大数量
    /// </summary>
    private int MaxNum = 20;

    /// <summary>
    /// The current count; GetSelectNum returns it.
    /// </summary>
    private int ItemSellNum = 1;

    /// <summary>
    /// -1 forces Update to recompute on the first frame after OnShow.
    /// </summary>
    private int LastSliderValue = -1;
    /// <summary>
    /// 用不同的消息文本显示
    /// </summary>
    protected MsgType CheckUIMsgType = MsgType.Normal;

    private void Update()
    {
        // Recomputes only when the scaled slider value changes, so a slider that is not moving
        // triggers no label updates.
        int CurSliderValue = GetSliderValue();
        if (LastSliderValue != CurSliderValue)
        {
            LastSliderValue = CurSliderValue;
            ItemSellNum = CaculateSellNum();
            SetSellNum(ItemSellNum);
            SetSellPrice(ItemPrice * ItemSellNum);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(increaseButton.gameObject).onClick += IncreaseNumberHandler;
        UIEventListener.Get(decreaseButton.gameObject).onClick += DecreaseNumberHandler;
        EventDelegate.Add(numberInput.onChange, OnInputChange);
        EventDelegate.Add(NumSlider.onChange, OnSliderChange);
    }

    protected override void OnReset()
    {
        
    }

    protected override void OnShowLater()
    {
        
    }

    protected override void OnShow(object info)
    {
        // The cancel handler and the OK handler are assigned, so each show replaces them.
        CheckPopupParam<BaseItem> param = info as CheckPopupParam<BaseItem>;
        if (info != null)
        {
            SetItemName(param.Name);
            SetMaxSell(param.Max);
            ItemPrice = param.Price;
            // Together with the slider at 0, this makes the next Update recompute the count and
            // price.
            LastSliderValue = -1;
            NumSlider.value = 0;
            CheckUIMsgType = param.Type;
            UIEventListener.Get(OkButton).onClick = param.OnOKButtonClick;
            if (param.OnCancelButtonClick == null)
            {
                UIEventListener.Get(CancelButton).onClick = Close;
            }
            else
            {
                UIEventListener.Get(CancelButton).onClick = param.OnCancelButtonClick;
            }
        }
        // When info is null, the previous message type is kept and its texts are applied again.
        if (CheckUIMsgType == MsgType.Normal)
        {
            Title.text = ConstDataUtil.GetUIText(515);
            MsgText.text = ConstDataUtil.GetUIText(203);
        }
        else if (CheckUIMsgType == MsgType.Enhance)
        {
            Title.text = ConstDataUtil.GetUIText(924);
            MsgText.text = ConstDataUtil.GetUIText(925);
        }
        else if (CheckUIMsgType == MsgType.FeedPet)
        {
            Title.text = ConstDataUtil.GetUIText(1405);
            MsgText.text = ConstDataUtil.GetUIText(203);
        }
    }

    protected override void OnHideLater()
    {
        
    }

    protected override void OnHide()
    {
        
    }

    protected void Close(GameObject go)
    {
        Singleton<UIManager>.Instance.Close(UIName.CheckPopController);
    }

    /// <summary>
    /// 根据滑块的值计算出售数量，滑块范围用1000表示
    /// </summary>
    public int CaculateSellNum()
    {
        // Example with MaxNum 5: NumRange is 250, so slider 0.6 gives 600, which gives i = 3
        // because 500 <= 600 < 750. Slider 1.0 gives 1000, which falls in 1000..1250 and gives i =
        // 5.
        int SliderValue = GetSliderValue();
        for (int i = MinNum; i <= MaxNum; i++)
        {
            if (NumRange * (i - 1) <= SliderValue && SliderValue < NumRange * i)
            {
                return i;
            }
        }
        // Reached when no band matches, for example MaxNum 1 with the slider at 1.0, whose value
        // 1000 is not below NumRange 1000.
        return MaxNum;
    }

    /// <summary>
    /// 选择的物品数量
    /// </summary>
    /// <returns></returns>
    public int GetSelectNum()
    {
        return ItemSellNum;
    }

    /// <summary>
    /// 获得滑块的值
    /// </summary>
    /// <returns></returns>
    private int GetSliderValue()
    {
        if (NumSlider != null)
        {
            return (int) (NumSlider.value*StandardValue);
        }
        return 0;
    }

    /// <summary>
    /// 设置物品的名字
    /// </summary>
    /// <param name="s"></param>
    private void SetItemName(string s)
    {
        if (ItemName != null)
        {
            ItemName.text = s;
        }
    }

    /// <summary>
    /// 设置最小销售量 > 1
    /// </summary>
    /// <param name="nValue"></param>
    public void SetMinSell(int nValue)
    {
        if (MinSell != null)
        {
            MinSell.text = nValue.ToString();
        }
        // MinNum is set even when the label is missing, and SetMaxSell rejects maximums below it.
        MinNum = nValue;
    }

    /// <summary>
    /// 设置最大数量 > minnum
    /// </summary>
    /// <param name="nValue"></param>
    private void SetMaxSell(int nValue)
    {
        // Values below MinNum are ignored, leaving the previous maximum and step sizes.
        if (nValue < MinNum)
        {
            return;
        }
        if (MaxSell != null)
        {
            MaxSell.text = nValue.ToString();
        }
        MaxNum = nValue;

        // Example: MaxNum 5 gives rangePerStep 0.25 and NumRange 250, while MaxNum 1 gives 1.0 and
        // 1000. Math.Max keeps NumRange at 1 or more once MaxNum exceeds 1001.
        rangePerStep = MaxNum > 1 ? 1.0f / (MaxNum - 1) : 1.0f;

        if (MaxNum == 1)
        {
            NumRange = StandardValue;
        }
        else
        {
            NumRange = Math.Max(1, StandardValue/(MaxNum - 1));
        }
    }

    /// <summary>
    /// 设置总计金额
    /// </summary>
    /// <param name="nValue"></param>
    private void SetSellPrice(int nValue)
    {
        if (SellPrice != null)
        {
            SellPrice.text = nValue.ToString();
        }
    }

    /// <summary>
    /// 设置数量输入框的值
    /// </summary>
    /// <param name="nValue"></param>
    private void SetSellNum(int nValue)
    {
        numberInput.value = nValue.ToString();
    }

    /// <summary>
    /// 设置提示的文字数据信息
    /// </summary>
    /// <param name="s"></param>
    public void SetMediateText(string s)
    {
        if (MediateText != null)
        {
            MediateText.text = s;
        }
    }
    /// <summary>
    /// 增加数量
    /// </summary>
    /// <param name="go"></param>
    private void IncreaseNumberHandler(GameObject go)
    {
        // Moves the slider one step, and Update turns the new value into the next count; with
        // MaxNum 5, going from 0.25 to 0.5 gives count 3.
        if (ItemSellNum >= MaxNum)
        {
            return;
        }
        NumSlider.value = NumSlider.value + rangePerStep;
    }

    private void DecreaseNumberHandler(GameObject go)
    {
        // Stops at MinNum; otherwise moves the slider one step back.
        if (ItemSellNum <= MinNum)
        {
            return;
        }
        NumSlider.value = NumSlider.value-rangePerStep;
    }

    private void OnInputChange()
    {
        // Raised first, so OnSliderChange ignores the slider change triggered below.
        bInputChange = true;

        if (string.IsNullOrEmpty(numberInput.value)) 
        {
            return;
        }

        int curValue;
        if (!Int32.TryParse(numberInput.value, out curValue))
        {
            return;
        }

        if (curValue == lastInputValue)
        {
            return;
        }

        // Out-of-range input is clamped, and the field is rewritten only when its number differs
        // from the bound.
        if (curValue < MinNum)
        {
            curValue = MinNum;
            if (Int32.Parse(numberInput.value) != MinNum)
            {
                numberInput.value = MinNum.ToString();
            }
        }

        if (curValue > MaxNum)
        {
            curValue = MaxNum;
            if (Int32.Parse(numberInput.value) != MaxNum)
            {
                numberInput.value = MaxNum.ToString();
            }
        }

        ItemSellNum = curValue;
        SetSellNum(ItemSellNum);
        SetSellPrice(ItemPrice * ItemSellNum);
        // When the edit came from the slider through Update, the slider is already in place.
        // Otherwise it moves to (count - 1) * rangePerStep: count 3 with MaxNum 5 gives 0.5, which
        // CaculateSellNum maps back to 3.
        if(!bSliderChange)
        {
            NumSlider.value = (curValue - 1) * rangePerStep;
        }
        // Both flags are cleared so the next action on either control is handled normally.
        bSliderChange = false;
        bInputChange = false;
    }

    private void OnSliderChange()
    {
        bSliderChange = true;
        // The slider moved because OnInputChange set it, so the flag is consumed and nothing else
        // happens.
        if (bInputChange)
        {
            bInputChange = false;
            return;
        }
        float fCurSlider = NumSlider.value;
        float fValue = fCurSlider/rangePerStep;
        int iValue = (int) fValue;
        if (iValue < 0)
        {
            iValue = 0;
        }
        if (iValue > MaxNum - 1)
        {
            iValue = MaxNum - 1;
        }
    }

}
