using UnityEngine;

/// <summary>An actor's HP bar: the HP slider, the damage slider behind it and the HP label.</summary>
public class TimerBar
{
    public UISlider Slider = null;
    public UISlider DamageSlder = null;
    public UILabel m_Label = null;
    public GameObject m_BarObj = null;
    public float m_fDenominator = 1f;

    public void SetValue(int nHP, bool bShow)
    {
        float fValue = m_fDenominator > 0f ? System.Math.Clamp(nHP / m_fDenominator, 0f, 1f) : 0f;
        if (Slider != null)
        {
            Slider.value = fValue;
        }
        if (DamageSlder != null)
        {
            DamageSlder.value = fValue;
        }
        if (m_Label != null)
        {
            m_Label.text = nHP.ToString();
        }
        NGUITools.SetActive(m_BarObj, bShow);
    }
}
