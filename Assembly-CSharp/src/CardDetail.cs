/*
 * Base detail panel for one card, showing its stats, skill, rarity, chemistry and CV (voice actor)
 * name, its 3D model and its two voice clips. UpdateInfo fills the labels from refCard, opens the
 * Loading UI, and then starts two independent loads: the actor model through actorLoader and the
 * two voice files through assetLoader. Both completion paths end in CheckLoadCompleted, which
 * closes the Loading UI only once both loaders report IsDone. refCard must be set, through Data or
 * by a subclass, before UpdateInfo runs, because every step reads it without a null check. Press
 * and drag handlers spin the loaded model, and the voice button cycles between the card's two
 * clips.
 */
using System.Collections.Generic;
using DivinaMProtocol;
using UnityEngine;

/// <summary>
/// 卡牌详细面板控制器基类
/// </summary>
public abstract class CardDetail<T> : UIViewContainer where T : BaseCard
{
    /// <summary>
    /// Sets both the length of the voice cycle in VoiceBtnClickHandler and the value passed to
    /// assetLoader.Start, which matches the two voice paths queued in UpdateInfo.
    /// </summary>
    private const int MAX_VOICE_NUM = 2;
    
    /// <summary>
    /// Model yaw in degrees that LoadActorEndHandler applies after every load, so a model spun by
    /// dragging is reset when it is reloaded.
    /// </summary>
    public const float ConstantActorYAngle = 160f;

    /// <summary>
    /// UpdateInfo indexes spriteRare from 0 to 5 with this bound, so the inspector array must hold
    /// at least six sprites.
    /// </summary>
    private const int MAX_RARE = 6;

    /// <summary>
    /// Matches the four entries in actions; subclasses wrap currentAction with it.
    /// </summary>
    protected const int MAX_ACTIONS = 4;

    public UIButton btnChemistry;
    public GameObject rightObj;

    /// <summary>
    /// 攻击力
    /// </summary>
    public UILabel labelAttack;

    /// <summary>
    /// 防御力
    /// </summary>
    public UILabel labelDefence;

    /// <summary>
    /// 生命值
    /// </summary>
    public UILabel labelHealthPoint;

    /// <summary>
    /// 命中力
    /// </summary>
    public UILabel labelHitRate;

    /// <summary>
    /// 暴击率
    /// </summary>
    public UILabel labelCriRate;

    /// <summary>
    /// 暴击增幅
    /// </summary>
    public UILabel labelCriDamage;

    /// <summary>
    /// 暴击耐性
    /// </summary>
    public UILabel labelResistCri;

    /// <summary>
    /// 回避力
    /// </summary>
    public UILabel labelDodge;

    /// <summary>
    /// 主动技能图标 - 用以区分属性
    /// </summary>
    public UISprite spriteActiveSkill;

    /// <summary>
    /// 主动技能描述
    /// </summary>
    public UILabel labelActiveSkillDesc;
    
    /// <summary>
    /// 主动技能名称
    /// </summary>
    public UILabel labelActiveSkillName;

    /// <summary>
    /// 主动技能消耗
    /// </summary>
    public UILabel activeSkillCostLabel;

    /// <summary>
    /// 消耗
    /// </summary>
    public UILabel labelCost;

    /// <summary>
    /// 等级
    /// </summary>
    public UILabel labelLevel;

    /// <summary>
    /// 名称
    /// </summary>
    public UILabel labelName;

    /// <summary>
    /// 等阶图片
    /// </summary>
    public UISprite spriteRank;

    /// <summary>
    /// 帮助按钮
    /// </summary>
    public UIButton btnHelp;

    /// <summary>
    /// 帮助按钮信息面板（3个面板）
    /// </summary>
    public GameObject[] objHelpInfo;

    /// <summary>
    /// 自动装备帮助信息面板
    /// </summary>
    public GameObject helpInfoAutoMount;

    /// <summary>
    /// 攻击力帮助信息
    /// </summary>
    public UILabel labelAttackInfo;

    /// <summary>
    /// 防御力帮助信息
    /// </summary>
    public UILabel labelDefenceInfo;

    /// <summary>
    /// 生命力帮助信息
    /// </summary>
    public UILabel labelHealthPointInfo;

    /// <summary>
    /// 命中率帮助信息
    /// </summary>
    public UILabel labelHitRateInfo;

    /// <summary>
    /// 暴击率帮助信息
    /// </summary>
    public UILabel labelCriRateInfo;

    /// <summary>
    /// 弱点强化帮助信息
    /// </summary>
    public UILabel labelCriDamageInfo;

    /// <summary>
    /// 弱点耐性帮助信息
    /// </summary>
    public UILabel labelResistCriInfo;

    /// <summary>
    /// 回避力帮助信息
    /// </summary>
    public UILabel labelDodgeInfo;

    /// <summary>
    /// 化学反应帮助信息
    /// </summary>
    public UILabel labelChemistryInfo;

    /// <summary>
    /// 自动穿装备帮助信息
    /// </summary>
    public UILabel labelAutoMountInfo;

    /// <summary>
    /// 每级别对应的星星
    /// </summary>
    public UISprite[] spriteRare;

    /// <summary>
    /// 英雄模型加载器
    /// </summary>
    public Actor3DLoader actorLoader;

    /// <summary>
    /// CV加载
    /// </summary>
    public DNMButton voiceBtn;

    /// <summary>
    /// CV名称
    /// </summary>
    public DNMText cvNameField;

    /// <summary>
    /// CV名称组件
    /// </summary>
    public GameObject cvGroup;

    /// <summary>
    /// 头像
    /// </summary>
    public GameObject portraitObj;

    /// <summary>
    /// 切换英雄模型动作的按钮
    /// </summary>
    public UISprite spriteActorAction;

    /// <summary>
    /// 当前在执行第几个动作
    /// </summary>
    protected int currentAction;

    /// <summary>
    /// 切换动作
    /// </summary>
    protected ActorAnimation[] actions = new[] { ActorAnimation.ATK, ActorAnimation.CRI, ActorAnimation.SKL0, ActorAnimation.SKL1 };

    /// <summary>
    /// 记下3D模型按下的世界坐标
    /// </summary>
    private Vector3 pressPoint = new Vector3();

    /// <summary>
    /// 卡牌资源加载器
    /// </summary>
    private MultiLoader assetLoader = new MultiLoader();

    /// <summary>
    /// cv按钮索引
    /// </summary>
    private int voiceIdx;

	/// <summary>
	/// 是否队友
	/// </summary>
    protected bool bIsTeammate = false;

    /// <summary>
    /// Card shown by the panel; UpdateInfo and the voice handler dereference it without checks.
    /// </summary>
    protected T refCard = null;

    /// <summary>
    /// Plain accessor with no refresh; set it and then call UpdateInfo to update the view.
    /// </summary>
    public T Data
    {
        get
        {
            return this.refCard;
        }
        set
        {
            this.refCard = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Registered once in Awake, so each click runs VoiceBtnClickHandler a single time for the
        // life of the panel.
        EventDelegate.Add(voiceBtn.onClick, VoiceBtnClickHandler);
    }

    /// <summary>
    /// 被唤醒时
    /// </summary>
    protected override void OnReset()
    {
        // 清空
        if (actorLoader != null)
        {
            // Drops the previous card's model so a reused panel does not show it while the next
            // load runs.
            actorLoader.Unload();
        }
    }

    protected override void OnHide()
    {
        DNMTools.StopVoice();
    }

    /// <summary>
    /// 按住按钮
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isPressed"></param>
    public void PressHandler(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // Stores the touch point in world space as the baseline that DragHandler measures
            // movement from.
            pressPoint = UIHelper.ScreenToWorld(UIHelper.TouchPosition, transform);
        }
    }

    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    public void DragHandler(GameObject go, Vector2 delta)
    {
        // Each drag step uses only the movement since the previous event, because pressPoint is
        // moved to dragPoint at the end.
        Vector3 dragPoint = UIHelper.ScreenToWorld(UIHelper.TouchPosition, transform);
        float swipeVelocity = (dragPoint.x - pressPoint.x);
        if (actorLoader.Content != null)
        {
            Vector3 eulerAngles = actorLoader.Content.transform.localEulerAngles;
            // Rightward movement lowers the yaw. For example, a step of 10 world units on x turns
            // the model by -7 degrees.
            eulerAngles.y -= swipeVelocity * 0.7f;
            actorLoader.Content.transform.localEulerAngles = eulerAngles;
        }
        pressPoint = dragPoint;
    }

    public virtual void OnSlideLeft()
    {
    }

    public virtual void OnSlideRight()
    {
    }

    /// <summary>
    /// 更新单项属性
    /// </summary>
    /// <param name="label"></param>
    /// <param name="value"></param>
    public void UpdateAttributeLabel(UILabel label, int textID, int value, bool zeroHide = false)
    {
        // An empty label takes priority over formatting. With zeroHide false and textID 0, a value
        // of 0 shows as "0".
        if (value == 0 && zeroHide)
        {
            label.text = string.Empty;
        }
        else if (textID != 0)
        {
            // A nonzero textID formats the value through a UI text template instead of showing the
            // bare number.
            label.text = ConstDataUtil.GetUIText(textID, value);
        }
        else
        {
            label.text = value.ToString();
        }
    }

    /// <summary>
    /// 刷新信息
    /// </summary>
    public virtual void UpdateInfo()
    {
        //攻击属性对应的SkillCard路径
        spriteActiveSkill.spriteName = ConstDataUtil.GetClassIconName(refCard.Role, refCard.MagicField);

        labelActiveSkillDesc.text = ConstDataUtil.GetSkillContent(refCard.ActiveSkillID);

        labelActiveSkillName.text = ConstDataUtil.GetSkillName(refCard.ActiveSkillID);

        // The skill ID goes through ConstDataUtil.FullToHalf before the SKILL_DATA lookup, while
        // the name and description calls above use the raw ID.
        SKILL_DATA skillData = ConstDataUtil.GetRowData<SKILL_DATA>(ConstDataTables.SKILL_DATA, ConstDataUtil.FullToHalf(refCard.ActiveSkillID));
        // activeSkillCostLabel is optional on this panel. When it exists but no skill row is
        // found, it is cleared so the previous card's cost does not remain.
        if (skillData != null && activeSkillCostLabel != null)
        {
            // The "$V1" placeholder in the template is replaced by the skill's n_COST.
            activeSkillCostLabel.text = ConstDataUtil.GetUIText(837).Replace("$V1", skillData.n_COST.ToString());
        }
        else if (activeSkillCostLabel != null)
        {
            activeSkillCostLabel.text = string.Empty;
        }

        labelCost.text = refCard.Cost.ToString();

        labelLevel.text = ConstDataUtil.GetUIText(572, refCard.Level, refCard.MaxLevel);

        labelName.text = refCard.GetCardName();

        spriteRank.spriteName = ConstDataUtil.GetIntensityIconName(refCard.Data.n_INTENSITY);

        // MaxRare decides how many stars show, and Rare decides which of them get the first sprite
        // name. For example, with MaxRare 4 and Rare 2, stars 0 and 1 use "_01", stars 2 and 3 use
        // "_00", and stars 4 and 5 are hidden.
        for (int i = 0; i < MAX_RARE; i++)
        {
            if (refCard.MaxRare > i)
            {
                NGUITools.SetActive(spriteRare[i].gameObject, true);
                spriteRare[i].spriteName = refCard.Rare >= i + 1 ? "U_MAIN_012_STAR_01" : "U_MAIN_012_STAR_00";
            }
            else
            {
                NGUITools.SetActive(spriteRare[i].gameObject, false);
            }
        }

        // 是否没有化学
        List<int> chemistries = ModuleBase<PartyModule>.Instance.GetChemistries(refCard.CardID);
        // The chemistry button is shown only when PartyModule returns at least one chemistry for
        // the card.
        NGUITools.SetActive(btnChemistry.gameObject, chemistries.Count > 0);

        // CV
        var cardSimple = ConstDataUtil.GetRowData<CARD_NAME>(ConstDataTables.CARD_NAME, refCard.Data.n_ID);
        // The CV group appears only when a CARD_NAME row exists for the card and its s_CV is
        // non-empty.
        if (cardSimple != null && !string.IsNullOrEmpty(cardSimple.s_CV))
        {
            cvGroup.SetActive(true);
            cvNameField.UpdateText(cardSimple.s_CV);
        }
        else
        {
            cvGroup.SetActive(false);
        }

        // 执行Load操作
        Singleton<UIManager>.Instance.Open(UIName.Loading, true);
        
        // 角色模型 - 站立
        actorLoader.Load(refCard, true, LoadActorEndHandler);

        // 资源
        if (assetLoader.IsRunning)
        {
            // A load still running for a previous card is detached before it is stopped, so its
            // completion cannot close the Loading UI for the new card.
            assetLoader.OnComplete -= LoadAssetEndHandler;
            assetLoader.OnError -= LoadAssetErrorHandler;
            assetLoader.UnloadAndStop();
        }
        // cv
        assetLoader.AddRelativePath(AssetHelper.GetVoicePath(refCard.Data.s_VOICE_1));
        assetLoader.AddRelativePath(AssetHelper.GetVoicePath(refCard.Data.s_VOICE_2));
        assetLoader.OnComplete += LoadAssetEndHandler;
        assetLoader.OnError += LoadAssetErrorHandler;
        assetLoader.Start(MAX_VOICE_NUM);
    }

    /// <summary>
    /// A failed voice load stops the loader and then follows the normal completion path, so a
    /// missing clip still reaches CheckLoadCompleted.
    /// </summary>
    private void LoadAssetErrorHandler(string path, string error)
    {
        assetLoader.Stop();

        LoadAssetEndHandler();
    }

    private void LoadAssetEndHandler()
    {
        // Handlers are removed as soon as they fire, so they stay attached for exactly one
        // UpdateInfo load.
        assetLoader.OnComplete -= LoadAssetEndHandler;
        assetLoader.OnError -= LoadAssetErrorHandler;

        CheckLoadCompleted();
    }

    /// <summary>
    /// 进入化学联动
    /// </summary>
    /// <param name="go"></param>
    protected void ChemistryHandler(GameObject go)
    {
        OnChemistry();
    }

	/// <summary>
	/// 显示化学反应图鉴
	/// </summary>
    protected void OnChemistry()
    {
        Singleton<UIManager>.Instance.Popup(UIName.Chemistry, refCard, false, false, false);
    }

    /// <summary>
    /// 加载模型和动画完成事件
    /// </summary>
    protected void LoadActorEndHandler(Actor3DLoader target)
    {
        // Once the model is loaded it is put in the RDY animation and turned to
        // ConstantActorYAngle, and then it joins the shared completion check.
        actorLoader.CurrentAnimate = ActorAnimation.RDY;
        //设置模型角色初始朝向
        if (actorLoader.Content != null)
        {
            Vector3 euler = actorLoader.Content.transform.localEulerAngles;
            euler.y = ConstantActorYAngle;
            actorLoader.Content.transform.localEulerAngles = euler;
        }
        CheckLoadCompleted();
    }

    /// <summary>
    /// 帮助
    /// </summary>
    protected void HelpHandler(GameObject go)
    {
        // Each panel flips its own active state instead of taking one shared state. Panels that
        // start out of step therefore stay out of step.
        foreach (var t in objHelpInfo)
        {
            var active = t.activeSelf;
            t.SetActive(!active);
        }

        if (helpInfoAutoMount != null)
        {
            // The auto-mount help toggles only for non-teammate cards. For teammates it is forced
            // hidden, which matches the auto-mount button being hidden for them.
            if (!this.bIsTeammate)
            {
                var active = NGUITools.GetActive(helpInfoAutoMount);
                NGUITools.SetActive(helpInfoAutoMount, !active);
            }
            else
            {
                helpInfoAutoMount.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 隐藏所有帮助信息
    /// </summary>
    protected void HideHelpInfo()
    {
        foreach (var t in objHelpInfo)
        {
            NGUITools.SetActive(t.gameObject, false);
        }
        if (helpInfoAutoMount != null)
        {
            helpInfoAutoMount.SetActive(false);
        }
    }

    /// <summary>
    /// 点击CV
    /// </summary>
    private void VoiceBtnClickHandler()
    {
        // 先停止已有的声音
        DNMTools.StopVoice();

        // voiceIdx starts at 0 and is incremented before it is used, so the first click plays
        // s_VOICE_2 and clicks then alternate between the two voices.
        this.voiceIdx += 1;

        if (voiceIdx > MAX_VOICE_NUM - 1)
        {
            voiceIdx = 0;
        }

        switch (voiceIdx)
        {
            case 0:
                DNMTools.PlayVoice(Data.Data.s_VOICE_1);
                break;
            case 1:
                DNMTools.PlayVoice(Data.Data.s_VOICE_2);
                break;
        }
    }

    /// <summary>
    /// 检查加载是否全部完成
    /// </summary>
    private void CheckLoadCompleted()
    {
        // Called from both load callbacks. The Loading UI opened in UpdateInfo closes only on
        // whichever call finds both loaders done.
        if (!actorLoader.IsDone || !assetLoader.IsDone) return;

        Singleton<UIManager>.Instance.Close(UIName.Loading);
    }
}
