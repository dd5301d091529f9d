/*
 * Renders one achievement row. Setting Data stores the row as an ACHIEVEMENT. Redraw then fills in
 * the reward, the status mark and the name, followed by either the progress text and slider or the
 * clear sprite. Redraw also saves the status it read into a field. OnClick checks that saved
 * status, so a tap claims a row only if the most recent redraw found it claimable. The reward and
 * mark methods are public and take their inputs as arguments, so they can run apart from Redraw.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;

/// <summary>
/// One row of the achievement list, showing its name, reward, progress and claim mark.
/// </summary>
public class AchievementListViewItem : AbstractItemRenderer
{
    public UILabel labelName;

    public UILabel labelCondition;

    public UISlider progressSlider;

    public UISprite clearSprite;

    public UISprite spriteNormalReward;

    public DNMIcon itemReward;

    public UISprite spriteRetrieveMark;

    public UILabel labelReward;

    public UISprite spriteFragment;

    public ACHIEVEMENT achievement;

    /// <summary>
    /// Starts as Unfinished, so a tap before the first redraw that finds the row claimable sends
    /// nothing.
    /// </summary>
    private AchievementUtility.AchievementStatus achievementStatus = AchievementUtility.AchievementStatus.Unfinished;

    public override object Data
    {
        set
        {
            // The as cast yields null for any value that is not an ACHIEVEMENT, and Redraw then
            // returns without changing any widget.
            achievement = value as ACHIEVEMENT;
            // The base receives the cast result rather than the raw value, so a value of another
            // type is stored as null.
            base.Data = achievement;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Initialize()
    {
        Invalidate(false);
    }

    /// <summary>
    /// Claimable rows show the clear sprite in place of the progress text and slider.
    /// </summary>
    protected override void Redraw()
    {
        if (achievement == null)
        {
            return;
        }
        // The reward is set before the status branch, so claimable rows also show their reward.
        SetRewardItem((ExchangeType)achievement.n_ITEMTYPE, achievement.n_QUANTITY, achievement.n_QUANTITY2);
        // The status is read again on every redraw and kept for OnClick.
        achievementStatus = ModuleBase<AchievementModule>.Instance.GetAchievementStatus(achievement);
        SetRetrieveItem(achievementStatus);
        labelName.text = ModuleBase<AchievementModule>.Instance.GetAchievementText(achievement.n_ID);
        if (achievementStatus == AchievementUtility.AchievementStatus.CanGetReward)
        {
            labelCondition.text = string.Empty;
            ((UnityEngine.Component)labelCondition).gameObject.SetActive(false);
            ((UnityEngine.Component)progressSlider).gameObject.SetActive(false);
            ((UnityEngine.Component)clearSprite).gameObject.SetActive(true);
            return;
        }
        // This prefix survives only when a listed condition type has a target of 0. The default
        // case blanks it, and any non-zero target replaces it with the progress text.
        string text = ConstDataUtil.GetUIText(281) + " : ";
        float value = 0f;
        bool flag = false;
        int progress = 0;
        int target = 0;
        switch (achievement.n_CONDITION_TYPE)
        {
            // For every listed type except 101 to 105, the target is n_VALUE_1 and progress is a
            // player counter.
            case 3:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AccumulateLogin;
                target = achievement.n_VALUE_1;
                break;
            case 4:
                // Condition type 4 reads VIPLevel here, while the visibility check reads
                // Consumption.
                progress = ModuleBase<PlayerDataModule>.Instance.VIPLevel;
                target = achievement.n_VALUE_1;
                break;
            case 5:
                progress = ModuleBase<PlayerDataModule>.Instance.Level;
                target = achievement.n_VALUE_1;
                break;
            case 6:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InvitedNumber;
                target = achievement.n_VALUE_1;
                break;
            case 7:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.HighestInviter;
                target = achievement.n_VALUE_1;
                break;
            case 12:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.SurvivalWins;
                target = achievement.n_VALUE_1;
                break;
            case 16:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationLevel;
                target = achievement.n_VALUE_1;
                break;
            case 17:
                progress = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationKilled;
                target = achievement.n_VALUE_1;
                break;
            // Types 101 to 105 read the counter for n_COUNT_GROUP and compare it with n_COUNT
            // instead of n_VALUE_1.
            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
                progress = ModuleBase<AchievementModule>.Instance.GetAchievementCountByCounterID(achievement.n_COUNT_GROUP);
                target = achievement.n_COUNT;
                break;
            default:
                // An unknown condition type hides the slider. The label stays blank unless
                // n_VALUE_1 or n_COUNT is non-zero.
                text = string.Empty;
                flag = true;
                break;
        }
        // A zero target skips the division. For example, progress 3 and target 10 give "3 / 10" and a
        // slider value of 0.3.
        if (target != 0)
        {
            text = $"{progress} / {target}";
            // The ratio is not clamped, so progress past the target gives a value above 1.
            value = (float)progress / (float)target;
        }
        labelCondition.text = text;
        // When the target is 0 the slider stays at 0.
        progressSlider.value = value;
        ((UnityEngine.Component)progressSlider).gameObject.SetActive(!flag);
        ((UnityEngine.Component)labelCondition).gameObject.SetActive(true);
        ((UnityEngine.Component)clearSprite).gameObject.SetActive(false);
    }

    public void SetRetrieveItem(AchievementUtility.AchievementStatus Status)
    {
        // Retrieved and claimable rows both show the mark, each with its own sprite name. Every
        // other status hides it.
        if (Status == AchievementUtility.AchievementStatus.Retrieved || Status == AchievementUtility.AchievementStatus.CanGetReward)
        {
            NGUITools.SetActive(((UnityEngine.Component)spriteRetrieveMark).gameObject, true, false);
            if (Status == AchievementUtility.AchievementStatus.Retrieved)
            {
                spriteRetrieveMark.spriteName = "U_SHARE_090";
            }
            else
            {
                spriteRetrieveMark.spriteName = "U_SHARE_025_FUN_04";
            }
        }
        else
        {
            NGUITools.SetActive(((UnityEngine.Component)spriteRetrieveMark).gameObject, false, false);
        }
    }

    /// <summary>
    /// The param argument is also the icon value when the reward is an item, and num is passed only
    /// to GetRewardItemStruct.
    /// </summary>
    public void SetRewardItem(ExchangeType type, int param, int num)
    {
        DNMTools.RewardItemStruct rewardItemStruct = DNMTools.GetRewardItemStruct(type, param, num);
        // Exactly one of the item icon and the normal-reward sprite is active, chosen by IsItem.
        // The fragment sprite is toggled on its own by IsFragment.
        NGUITools.SetActive(((UnityEngine.Component)itemReward).gameObject, rewardItemStruct.IsItem, false);
        if (rewardItemStruct.IsItem)
        {
            itemReward.Type = rewardItemStruct.itemIconType;
            itemReward.UpdateValue(param);
        }
        NGUITools.SetActive(((UnityEngine.Component)spriteNormalReward).gameObject, !rewardItemStruct.IsItem, false);
        NGUITools.SetActive(((UnityEngine.Component)spriteFragment).gameObject, rewardItemStruct.IsFragment, false);
        // The sprite name and the description label are set even when the normal sprite is hidden.
        spriteNormalReward.spriteName = rewardItemStruct.normalRewardIconName;
        // Resizes the sprite to the native size of its new image, so rewards with differently
        // sized images do not stretch.
        spriteNormalReward.MakePixelPerfect();
        labelReward.text = rewardItemStruct.rewardDescribe;
    }

    private void OnClick()
    {
        // Only claimable rows send a claim. The message goes up the hierarchy to
        // AchievementController.RetrieveReward.
        if (data != null && achievementStatus == AchievementUtility.AchievementStatus.CanGetReward)
        {
            // DontRequireReceiver keeps Unity from logging an error when no ancestor has a
            // RetrieveReward method.
            SendMessageUpwards("RetrieveReward", data, SendMessageOptions.DontRequireReceiver);
        }
    }
}
