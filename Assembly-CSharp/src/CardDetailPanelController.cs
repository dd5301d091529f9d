/*
 * Detail panel for a CardItem. It extends the base view with class and magic-field labels, two
 * leader skills, eight equipment slots, colour-coded attributes and a cheer (support) info page.
 * OnShow accepts a CardItem, a BackpackItem array or any other value. Each case sets the teammate
 * flag and the visibility of the auto-mount button, and then either refreshes through UpdateInfo
 * or sends an equip command whose callback refreshes. preservedWeaponID records the weapon that
 * was last shown; when an equip or auto-mount response reports a different weapon, the actor model
 * is unloaded so that it reloads with the new weapon. NotifyEqDataUpdate lets other code forward
 * equip results to whichever panel instance is active.
 */
using System.Collections;
using System.Collections.Generic;
using DivinaMProtocol;
using UnityEngine;

/// <summary>
/// 卡牌详细面板控制器
/// </summary>
public class CardDetailPanelController : CardDetail<CardItem>
{
    private const int TEXT_LOCK = 91;

    private const int TEXT_UNLOCK = 90;

    /// <summary>
    /// 自动装备卡牌装备槽最大值
    /// </summary>
    private const int MAX_EQUIPMENTSLOT = 8;

    /// <summary>
    /// 装备同步成功的结果
    /// </summary>
    private const Response_Result RESULT_EQUIP_SUCCESS = (Response_Result)400;

    /// <summary>
    /// 自动装备成功的结果
    /// </summary>
    private const Response_Result RESULT_AUTO_MOUNT_SUCCESS = (Response_Result)3300;

    /// <summary>
    /// 锁按钮上锁图片
    /// </summary>
    public UISprite spriteLock;
    /// <summary>
    /// 锁按钮开锁图片
    /// </summary>
    public UISprite spriteUnLock;
    /// <summary>
    /// 锁按下按钮区域大小
    /// </summary>
    public BoxCollider ButtonLock;

    /// <summary>
    /// 专精技能引用
    /// </summary>
    public LeaderSkillRenderer leaderSkill1;
    public LeaderSkillRenderer leaderSkill2;
    
    public UIScrollView scrollView;
    public UITable tableView;

    /// <summary>
    /// 上一个武器的ID
    /// </summary>
    private int preservedWeaponID;

    /// <summary>
    /// 装备列表引用
    /// </summary>
    public MountEquipmentRenderer[] equipment;

    /// <summary>
    /// 自动装备按钮引用
    /// </summary>
    public UIButton btnAutoMountEquipment;

    public UIButton attributeSwitchButton;
    public UISprite attributeBackgroundSprite;

    public GameObject hpObject;
    public GameObject atkObject;
    public GameObject defObject;
    public GameObject hitObject;
    public GameObject lukObject;
    public GameObject criObject;
    public GameObject blkObject;
    public GameObject agiObject;

    /// <summary>
    /// 属性右边标签控件
    /// </summary>
    public UILabel classLabel;
    /// <summary>
    /// 属性右边魔力结界控件
    /// </summary>
    public UILabel magicAreaLabel;

    /// <summary>
    /// Starts collapsed. Each click of attributeSwitchButton flips it and turns the button by 180
    /// degrees, so the icon orientation follows this flag.
    /// </summary>
    private bool bShowAttrbuteDetail = false;

    // 切换信息面板按钮组 (基础 or 支援)
    public GameObject GroupInfo;
    // 当前面板为支援情况的时
    public GameObject GroupInfoCheer;
    // 支援属性 UI 面板  
    public GameObject GroupLockCheerAttribute; // 未达成条件的遮罩面板
    // 支援技能 UI 面板
    public GameObject GroupLockCheerSkill; // 未达成条件的遮罩面板
    public GameObject GroupCheerSkill;

    //支援面板开关按钮
    public DNMButton ButtonSwitch;

    //支援HP、ATK、DEF
    public UILabel LabelCheerHP;
    public UILabel LabelCheerAtk;
    public UILabel LabelCheerDef;
    //技能
    public UILabel LabelCheerSkillName;
    public UILabel LabelCheerSkillTip;
    //锁说明
    public UILabel LabelLockCheerAttribute;
    public List<UILabel> LabelLockCheerSkill;

    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(571);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        
        // The click handler is added, while press and drag are assigned with '=', which replaces
        // any earlier press or drag listener on that object.
        UIEventListener.Get(spriteActorAction.gameObject).onClick += ChangeActionHandler;
        UIEventListener.Get(spriteActorAction.gameObject).onPress = PressHandler;
        UIEventListener.Get(spriteActorAction.gameObject).onDrag = DragHandler;

        UIEventListener.Get(btnChemistry.gameObject).onClick += ChemistryHandler;
        UIEventListener.Get(btnHelp.gameObject).onClick += HelpHandler;
        UIEventListener.Get(btnAutoMountEquipment.gameObject).onClick += AutoMountEquipmentHandler;
        UIEventListener.Get(attributeSwitchButton.gameObject).onClick += OnAttributeSwitchHandler;

        //初始化上锁按钮的显示状况
        NGUITools.SetActive(ButtonLock.gameObject,false);
        NGUITools.SetActive(spriteLock.gameObject, false);
        NGUITools.SetActive(spriteUnLock.gameObject, false);
        NGUITools.SetActive(ButtonSwitch.gameObject, true);
        UIEventListener.Get(ButtonSwitch.gameObject).onClick += OnSwitchInfoHandler;

        if (gameObject != null)
        {
            GameObject pn = Extension.FindInChild(gameObject, "Group - CheerInfo");
            NGUITools.SetActive(pn, false);
        }
    }

    /// <summary>
    /// 设置装备
    /// </summary>
    /// <param name="item"></param>
    private void SetupEquipment(int index, DivinaMProtocol.ItemType type, int itemID)
    {
        // Indices outside the slot range are skipped without error.
        if (index >= MAX_EQUIPMENTSLOT || index < 0) return;

        // When CreateBaseItem returns null for the ID, the slot gets ItemID 0; otherwise it takes
        // the created item's ID. Invalidate then redraws the slot.
        BaseItem item = BaseItem.CreateBaseItem(itemID);
        equipment[index].ItemID = item == null ? 0 : item.ItemID;
        equipment[index].Type = type;
        equipment[index].Invalidate();
    }

    /// <summary>
    /// 选中英雄角色改变
    /// </summary>
    public void OnAgentChanged()
    {
        UpdateInfo();
    }

    /// <summary>
    /// 切换动作
    /// </summary>
    /// <param name="go"></param>
    private void ChangeActionHandler(GameObject go)
    {
        // The current action plays first and the index moves on afterwards, so clicks run ATK,
        // CRI, SKL0, SKL1 and then start again at ATK.
        Debug.Log(actions[currentAction]);
        actorLoader.CurrentAnimate = actions[currentAction];
        // 切换信息卡上下一个动作
        currentAction += 1;
        if (currentAction >= MAX_ACTIONS)
        {
            currentAction = 0;
        }

        if (refCard != null)
        {
            DNMTools.StopVoice();
            // The integer Random.Range(0, 2) returns 0 or 1, which gives each voice an even chance
            // on every click.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                DNMTools.PlayVoice(refCard.Data.s_VOICE_1);
            }
            else
            {
                DNMTools.PlayVoice(refCard.Data.s_VOICE_2);
            }
        }
    }

    public override void UpdateInfo()
    {
        // The base refresh runs first, which also restarts the model and voice loads and opens the
        // Loading UI.
        base.UpdateInfo();

        this.classLabel.text = ConstDataUtil.GetVariableText(UIVariable.ROLE, (int)this.refCard.Role);

        this.magicAreaLabel.text = ConstDataUtil.GetVariableText(UIVariable.MAGIC_FIELD, this.refCard.MagicField);
        
        this.leaderSkill1.SkillID = this.refCard.LeadSkill1ID;
        this.leaderSkill2.SkillID = this.refCard.LeadSkill2ID;
        
        // 装备信息
        this.SetupEquipment(0, ItemType.HEAD, refCard.Head);
        this.SetupEquipment(1, ItemType.HAND, refCard.Hand);
        this.SetupEquipment(2, ItemType.BODY, refCard.Body);
        this.SetupEquipment(3, ItemType.FEET, refCard.Feet);
        this.SetupEquipment(4, ItemType.WEAPON, refCard.Weapon);
        this.SetupEquipment(5, ItemType.RING, refCard.Ring);
        this.SetupEquipment(6, ItemType.MAIN_SKILL_ITEM, refCard.MainSkill);
        this.SetupEquipment(7, ItemType.SUB_SKILL_ITEM, refCard.SubSkill);

        this.leaderSkill1.Invalidate();
        this.leaderSkill2.Invalidate();

        int attackExtend = refCard.EquipmentExtend(CardItem.AttributeModify.ATTACK);
        int defendExtend = refCard.EquipmentExtend(CardItem.AttributeModify.DEFENCE);
        int hpExtend = refCard.EquipmentExtend(CardItem.AttributeModify.HEALTHPOINT);
        int hitrateExtend = refCard.EquipmentExtend(CardItem.AttributeModify.HITRATE);
        int criRateExtend = refCard.EquipmentExtend(CardItem.AttributeModify.CRITICALRATE);
        int criDamageExtend = refCard.EquipmentExtend(CardItem.AttributeModify.CRITICALDAMAGE);
        int resistExtend = refCard.EquipmentExtend(CardItem.AttributeModify.RESISTCRITICAL);
        int dogeExtend = refCard.EquipmentExtend(CardItem.AttributeModify.DODGE);

        // Only attack, defence and HP add cheer bonuses; the other five stats are coloured by
        // equipment bonuses alone.
        attackExtend += ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(refCard, CardItem.AttributeModify.ATTACK);
        defendExtend += ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(refCard, CardItem.AttributeModify.DEFENCE);
        hpExtend += ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(refCard, CardItem.AttributeModify.HEALTHPOINT);

        // Labels show the card's total values. The bonuses computed above only decide the colour:
        // for example, no attack from equipment plus 15 from cheer gives 15, so the attack label
        // turns green.
        this.UpdateAttributeLabel(this.labelAttack, 0, refCard.Attack);
        this.UpdateAttributeLabel(this.labelDefence, 0, refCard.Defence);
        this.UpdateAttributeLabel(this.labelHealthPoint, 0, refCard.HealthPoint);
        this.UpdateAttributeLabel(this.labelHitRate, 0, refCard.HitRate);
        this.UpdateAttributeLabel(this.labelCriRate, 0, refCard.CriticalRate);
        this.UpdateAttributeLabel(this.labelCriDamage, 0, refCard.CriticalDamage);
        this.UpdateAttributeLabel(this.labelResistCri, 0, refCard.ResistCritical);
        this.UpdateAttributeLabel(this.labelDodge, 0, refCard.Dodge);

        this.UpdateAttributeLabelColor(this.labelAttack, attackExtend);
        this.UpdateAttributeLabelColor(this.labelDefence, defendExtend);
        this.UpdateAttributeLabelColor(this.labelHealthPoint, hpExtend);
        this.UpdateAttributeLabelColor(this.labelHitRate, hitrateExtend);
        this.UpdateAttributeLabelColor(this.labelCriRate, criRateExtend);
        this.UpdateAttributeLabelColor(this.labelCriDamage, criDamageExtend);
        this.UpdateAttributeLabelColor(this.labelResistCri, resistExtend);
        this.UpdateAttributeLabelColor(this.labelDodge, dogeExtend);

        // 支援信息
        this.UpdateCheerUI();
        // The scroll view is reset after the content changes, and the table is repositioned later
        // by the coroutine.
        this.scrollView.ResetPosition();
        this.scrollView.RestrictWithinBounds(true);
        StartCoroutine(this.rePositionTable());
    }

    private IEnumerator rePositionTable()
    {
        // Waits for the end of two frames before calling Reposition, so the table is arranged
        // after the children changed by UpdateInfo have gone through two frames.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        //重新排列一次子Node
        this.tableView.Reposition();
    }

    protected override void OnShow(object info)
    {
        // Every show starts on the base info page with the base title, whichever page was open
        // before.
        NGUITools.SetActive(this.GroupInfo, true);

        if (this.GroupInfoCheer != null)
        {
            NGUITools.SetActive(this.GroupInfoCheer, false);
        }
        TitleBarController titleBar = Singleton<UIManager>.Instance.FindUI(UIName.Title, false) as TitleBarController;
        if (titleBar != null)
        {
            titleBar.SetTitle(ConstDataUtil.GetUIText(571));
        }
        // An owned card replaces refCard. Agent cards are marked as teammates and lose the
        // auto-mount button, and their weapon is not stored in preservedWeaponID.
        if (info is CardItem)
        {
            // 说明是已经拥有的卡牌
            this.refCard = info as CardItem;//引用同一个内存区域
            if (this.refCard == null)
            {
                return;
            }
            if (this.refCard.CardType == BaseCard.eCardType.AGENTCARD)
            {
                this.btnAutoMountEquipment.gameObject.SetActive(false);
                this.bIsTeammate = true;//队友
                //刷新信息
                this.UpdateInfo();
            }
            else
            {
                this.btnAutoMountEquipment.gameObject.SetActive(true);
                this.bIsTeammate = false;
                //刷新信息
                this.UpdateInfo();
                //保存原有的WeaponID
                this.preservedWeaponID = this.refCard.WeaponID;
            }
            
            
        }
        else if (info is BackpackItem[])
        {
            // This branch needs refCard from an earlier show. Only item[0] is equipped, and the
            // refresh happens in CardModuleSyncDataUpdate when the server responds.
            if (this.refCard == null)
            {
                return;
            }
            // 说明使用的是添加的卡牌
            BackpackItem[] item = info as BackpackItem[];
            if (item == null)
            {
                return;
            }

            this.btnAutoMountEquipment.gameObject.SetActive(true);
            this.bIsTeammate = false;
            ModuleBase<CardModule>.Instance.CommandEquip(this.refCard, item[0], CardModuleSyncDataUpdate);
        }
        else
        {
            // Any other info reuses the card already set and refreshes it as a non-teammate card.
            if (this.refCard == null)
            {
                return;
            }

            this.btnAutoMountEquipment.gameObject.SetActive(true);
            this.bIsTeammate = false;
            //刷新信息
            this.UpdateInfo();

            //保存原有的WeaponID
            this.preservedWeaponID = this.refCard.WeaponID;
        }
        // Reached only when no branch returned early; a missing card skips the base OnShow.
        base.OnShow(info);
    }

    /// <summary>
    /// 刷新数据同步
    /// </summary>
    private void CardModuleSyncDataUpdate(Response_Result iResult)
    {
        if (iResult == RESULT_EQUIP_SUCCESS)
        {
            // On success with a different weapon, the old model is unloaded and the new weapon is
            // stored. The UpdateInfo call below then loads the model again.
            if (this.preservedWeaponID != this.refCard.WeaponID)
            {
                this.actorLoader.Unload();
                this.preservedWeaponID = this.refCard.WeaponID;
            }
        }
        else
        {
            DNMTools.ShowMessage((int)iResult);
        }
        // Runs on failure too, so the panel always shows refCard's current state after an equip
        // response.
        this.UpdateInfo();
    }

    /// <summary>
    /// 资料被更新的处理
    /// </summary>
    /// <param name="iResult">I result.</param>
    public static void NotifyEqDataUpdate(DivinaMProtocol.Response_Result iResult)
    {
        // Looks up an active instance in the scene. When no panel is open, the result is dropped
        // without effect.
        CardDetailPanelController findObj = GameObject.FindObjectOfType<CardDetailPanelController>();
        if (findObj != null)
        {
            findObj.CardModuleSyncDataUpdate(iResult);
        }
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    protected override void OnHideLater()
    {
        // Runs after hiding: it frees the model and closes any help panels left open, so the next
        // show starts without them.
        this.actorLoader.Unload();
        HideHelpInfo();
    }

    protected override void OnHide()
    {
        DNMTools.StopVoice();
    }

    private void AutoMountEquipmentHandler(GameObject go)
    {
        ModuleBase<CardModule>.Instance.AutoMountEquipment(this.refCard, AutoMountCallBack);        
    }

    /// <summary>
    /// 装备变化时判断装备是否需要被卸下
    /// </summary>
    private void AutoMountCallBack(Response_Result response)
    {
        // On success with a changed weapon, the model is unloaded, the info is refreshed, and Load
        // is called directly as well. With an unchanged weapon, only UpdateInfo runs.
        if(response == RESULT_AUTO_MOUNT_SUCCESS)
        {
            if (this.preservedWeaponID != this.refCard.WeaponID)
            {
                this.actorLoader.Unload();
                this.preservedWeaponID = this.refCard.WeaponID;
                //刷新信息
                this.UpdateInfo();
                this.actorLoader.Load(refCard, true, LoadActorEndHandler);
            }
            else
            {
                this.UpdateInfo();
            }   
        }
        else
        {
            DNMTools.ShowMessage((int)response);
        }
    }

    private void EquipmentItemClickHandler(object data)
    {
        // Only player cards open the item picker. data must be a boxed ItemType, checked by its
        // exact runtime type.
        if (this.refCard.CardType != BaseCard.eCardType.PLAYERCARD) return;

        if (data.GetType() != typeof(DivinaMProtocol.ItemType)) return;

        // The value is unboxed through int and then converted back to ItemType.
        ItemType itemType = (ItemType)(int)data;


        // The picker is filtered to the slot's item type, limited by the card's level and role,
        // and marks the item currently equipped in that slot.
        ItemPanelShower showItemItem = new ItemPanelShower();
        showItemItem.listItem = ModuleBase<ItemModule>.Instance.ItemList;
        showItemItem.listFilter = ModuleBase<ItemModule>.Instance.ListFilterItem((int)itemType);
        showItemItem.panelMode = ItemPanelMode.EQUIPMENT_CHOICE;
        showItemItem.LevelCondition = this.refCard.Level;
        showItemItem.RoleCondition = (int)this.refCard.Role;
        showItemItem.ClickItemID = 0;
        showItemItem.ClickItemType = itemType;

        // Each armour, weapon or ring slot gets its own descending sort order. The two skill slots
        // set only the current item and keep the picker's default sort.
        if (itemType == ItemType.HEAD)
        {
            //一键装备快速选择，HP顺序
            showItemItem.sortType = ItemModule.ItemSortType.HP_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Head;
        }
        else if (itemType == ItemType.HAND)
        {
            //一键装备快速选择，DEFENCE顺序
            showItemItem.sortType = ItemModule.ItemSortType.DEFENCE_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Hand;
        }
        else if (itemType == ItemType.BODY)
        {
            //一键装备快速选择，DEFENCE顺序
            showItemItem.sortType = ItemModule.ItemSortType.DEFENCE_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Body;
        }
        else if (itemType == ItemType.FEET)
        {
            //一键装备快速选择，DEFENCE顺序
            showItemItem.sortType = ItemModule.ItemSortType.DEFENCE_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Feet;
        }
        else if (itemType == ItemType.WEAPON)
        {
            //一键装备快速选择，Attack顺序
            showItemItem.sortType = ItemModule.ItemSortType.ATTACK_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Weapon;
        }
        else if (itemType == ItemType.RING)
        {
            //一键装备快速选择，HP顺序
            showItemItem.sortType = ItemModule.ItemSortType.HP_HIGHTOLOW;
            showItemItem.ClickItemID = this.refCard.Ring;
        }
        else if (itemType == ItemType.MAIN_SKILL_ITEM)
        {
            showItemItem.ClickItemID = this.refCard.MainSkill;
        }
        else if (itemType == ItemType.SUB_SKILL_ITEM)
        {
            showItemItem.ClickItemID = this.refCard.SubSkill;
        }

        Singleton<UIManager>.Instance.OpenNextPage(UIName.ItemList, showItemItem);
    }

    private void UpdateAttributeLabelColor(UILabel label, int extendValue)
    {
        if (label == null) return;

        // Zero and negative bonuses both leave the label white; only a positive bonus turns it
        // green.
        if (extendValue <= 0)
        {
            label.color = Color.white;
        }
        else
        {
            label.color = Color.green;
        }
    }

    /// <summary>
    /// 点击详细查看角色属性信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnAttributeSwitchHandler(GameObject obj)
    {
        this.bShowAttrbuteDetail = !this.bShowAttrbuteDetail;
        this.hitObject.SetActive(this.bShowAttrbuteDetail);
        this.lukObject.SetActive(this.bShowAttrbuteDetail);
        this.criObject.SetActive(this.bShowAttrbuteDetail);
        this.blkObject.SetActive(this.bShowAttrbuteDetail);
        this.agiObject.SetActive(this.bShowAttrbuteDetail);

        // Expanded uses a background height of 400 and button y -240; collapsed uses 290 and y
        // -130. The button is rotated 180 degrees in either direction.
        int backHeight = 0;
        Vector3 pos = this.attributeSwitchButton.transform.localPosition;
        if (this.bShowAttrbuteDetail)
        {
            backHeight = 400;
            pos.y = -240.0f;
            this.attributeSwitchButton.transform.Rotate(new Vector3(0, 0, -180));
        }
        else
        {
            backHeight = 290;
            pos.y = -130.0f;
            this.attributeSwitchButton.transform.Rotate(new Vector3(0, 0, 180));
        }
        this.attributeBackgroundSprite.height = backHeight;
        this.attributeSwitchButton.transform.localPosition = pos;

        TweenPosition tween = this.attributeSwitchButton.GetComponent<TweenPosition>();
        if (tween != null)
        {
            // The tween range is rebuilt around the new position (±5 on y), so the bobbing
            // animation does not pull the button back to the old height.
            tween.from = new Vector3(pos.x, pos.y - 5, pos.z);
            tween.to = new Vector3(pos.x, pos.y + 5, pos.z);
        }
        
        this.tableView.Reposition();
    }

    // 切换所属信息面板(基础信息或者支援信息)
    private void OnSwitchInfoHandler(GameObject go)
    {
        // The visible page is taken from GroupInfo.activeSelf, and the title text is switched
        // along with the page.
        if (GroupInfo.activeSelf == true)//切换成支援信息
        {
            TitleBarController titleBar = Singleton<UIManager>.Instance.FindUI(UIName.Title, false) as TitleBarController;
            if (titleBar != null)
            {
                titleBar.SetTitle(ConstDataUtil.GetUIText(1240));
            }
            NGUITools.SetActive(GroupInfo, false);
            NGUITools.SetActive(GroupInfoCheer, true);
        }
        else
        {
            TitleBarController titleBar = Singleton<UIManager>.Instance.FindUI(UIName.Title, false) as TitleBarController;
            if (titleBar != null)
            {
                titleBar.SetTitle(ConstDataUtil.GetUIText(571));
            }
            NGUITools.SetActive(GroupInfo, true);
            NGUITools.SetActive(GroupInfoCheer, false);
        }
    }
    // 刷新支援信息
    private void UpdateCheerUI()
    {
        int hpExtend = 0;
        // Cheer values are shown as returned. The ref bonus outputs are filled but not used here.
        this.LabelCheerHP.text = refCard.GetCheerHP(false, false, ref hpExtend).ToString();
        int atkExtend = 0;
        this.LabelCheerAtk.text = refCard.GetCheerAtk(false, false, ref atkExtend).ToString();
        int defExtend = 0;
        this.LabelCheerDef.text = refCard.GetCheerDef(false, false, ref defExtend).ToString();
        int cardLevel = ConstDataUtil.GetIVariable("SUPPORT_LV_LIMIT");
        // The attribute lock mask is shown below the SUPPORT_LV_LIMIT level. For example, with a
        // limit of 30 and a card at level 25, it shows text 1236 formatted with 30.
        if (refCard.Level >= cardLevel)
        {
            NGUITools.SetActive(GroupLockCheerAttribute, false);
        }
        else
        {
            NGUITools.SetActive(GroupLockCheerAttribute, true);
            this.LabelLockCheerAttribute.text = ConstDataUtil.GetUIText(1236, cardLevel);
        }
        // The cheer skill group is shown only when the card has support skill data.
        NGUITools.SetActive(GroupCheerSkill, refCard.SupportSkillData != null);
        if (refCard.SupportSkillData != null)
        {
            this.LabelCheerSkillName.text = ConstDataUtil.GetSkillName(refCard.SupportSkillData.n_SUPPORT_SKILL);
            this.LabelCheerSkillTip.text = ConstDataUtil.GetSkillContent(refCard.SupportSkillData.n_SUPPORT_SKILL);

            NGUITools.SetActive(GroupLockCheerSkill, true);
            bool allFinish = true;
            // Three conditions are checked, so LabelLockCheerSkill needs at least three labels.
            // Met conditions clear their label, and the lock mask is hidden only when all three
            // are met.
            for (int i = 0; i < 3; i++)
            {
                if (refCard.CheckCheerSkillCondition(i))
                {
                    LabelLockCheerSkill[i].text = string.Empty;
                }
                else
                {
                    this.LabelLockCheerSkill[i].text = refCard.GetCheerSkillLockText(i);
                    allFinish = false;
                }
            }
            if (allFinish)
            {
                NGUITools.SetActive(GroupLockCheerSkill, false);
            }
        }
    }

}
