/*
 * A settings page that binds three volume sliders to the AudioManager's bgm, sound and voice
 * channels. It uses four more sliders as on/off toggles for the notification flags in Config.
 * OnShow loads the current values into the sliders and then attaches change handlers, and OnHide
 * detaches them, so changes apply live only while the page is shown. The language-change controls
 * are hidden and their collider disabled in Awake.
 */
using System.Collections.Generic;
using Galnevia.Common;
using UnityEngine;

/// <summary>
/// 系統設定
/// </summary>
public class SystemSettingController : UIViewContainer
{
    public UISlider sliderBGM = null;
    public UISlider sliderSound = null;
    public UISlider sliderVoice = null;
    public UISlider sliderActionPoint = null;
    public UISlider sliderChallengePoint = null;
    public UISlider sliderBattleMessage = null;
    public UISlider sliderTreasurePoint = null;

    public GameObject objChangeLanguages;
    public GameObject scrollviewBar;
    public UIButton changeLanguagesBtn; 
    public UILabel labelNowLanguages;
    public Collider containterChangeLanguages;

    /// <summary>
    /// Channel references are looked up once and used both to read and to write volume.
    /// </summary>
    private AudioChannelBase bgm;
    private AudioChannelBase soundFx;
    private AudioChannelBase voice;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(371); }  
      }

    protected override void Awake()
    {
        // base.Awake runs first; the channels are then found once per object and reused on every
        // show.
        base.Awake();

        // 找到聲音channel
        bgm = Singleton<AudioManager>.Instance.FindChannel((int)AudioManager.PlayChannel.bgm);
        soundFx = Singleton<AudioManager>.Instance.FindChannel((int)AudioManager.PlayChannel.sound);
        voice = Singleton<AudioManager>.Instance.FindChannel((int)AudioManager.PlayChannel.voice);

		NGUITools.SetActive(objChangeLanguages, false);
		NGUITools.SetActive(scrollviewBar, false);
		containterChangeLanguages.enabled = false;
    }

    /// <summary>
    /// 更新設定
    /// </summary>
    protected override void OnShow(object info)
    {
        // Slider values are set before the handlers are added, so loading them does not write back
        // to the channels or Config.
        sliderBGM.value = bgm.Volume;
        sliderSound.value = soundFx.Volume;
        sliderVoice.value = voice.Volume;
        // A toggle is stored as slider value 1 for on and 0 for off.
        sliderActionPoint.value = Config.EnableActionPointNotification ? 1 : 0;
        sliderChallengePoint.value = Config.EnableChallengePointNotification ? 1 : 0;
        sliderBattleMessage.value = Config.EnableBattleMessageNotification ? 1 : 0;
        sliderTreasurePoint.value = Config.EnableTreasurePointNotification ? 1 : 0;
        EventDelegate.Add(sliderTreasurePoint.onChange, OnTreasurePointCheckChange);
        EventDelegate.Add(sliderBGM.onChange, BGMValueChanged);
        EventDelegate.Add(sliderSound.onChange, SoundValueChanged);
        EventDelegate.Add(sliderVoice.onChange, VoiceValueChanged);
        EventDelegate.Add(sliderActionPoint.onChange, OnActionPointCheckChange);
        EventDelegate.Add(sliderChallengePoint.onChange, OnChallengePointCheckChange);
        EventDelegate.Add(sliderBattleMessage.onChange, OnBattleMessageCheckChange);
    }

    protected override void OnHide()
    {
        // Detaching here keeps slider changes made while the page is hidden from reaching the
        // audio channels or Config.
        EventDelegate.Remove(sliderBGM.onChange, BGMValueChanged);
        EventDelegate.Remove(sliderSound.onChange, SoundValueChanged);
        EventDelegate.Remove(sliderVoice.onChange, VoiceValueChanged);
        EventDelegate.Remove(sliderActionPoint.onChange, OnActionPointCheckChange);
        EventDelegate.Remove(sliderChallengePoint.onChange, OnChallengePointCheckChange);
        EventDelegate.Remove(sliderBattleMessage.onChange, OnBattleMessageCheckChange);
        EventDelegate.Remove(sliderTreasurePoint.onChange, OnTreasurePointCheckChange);
    }

    public void OnActionPointCheckChange()
    {
        // Only a value of exactly 1 counts as on; for example, a slider left at 0.5 reads as off.
        Config.EnableActionPointNotification = (sliderActionPoint.value == 1);
    }

    public void OnChallengePointCheckChange()
    {
        Config.EnableChallengePointNotification = (sliderChallengePoint.value == 1);
    }

    public void OnBattleMessageCheckChange()
    {
        Config.EnableBattleMessageNotification = (sliderBattleMessage.value == 1);
    }

    public void OnTreasurePointCheckChange()
    {
        Config.EnableTreasurePointNotification = (sliderTreasurePoint.value == 1);
    }

    private void BGMValueChanged()
    {
        // Volume follows the slider value directly, in the slider's 0 to 1 range.
        bgm.Volume = sliderBGM.value;
    }

    private void SoundValueChanged()
    {
        soundFx.Volume = sliderSound.value;
    }

    private void VoiceValueChanged()
    {
        voice.Volume = sliderVoice.value;
    }

   
}
