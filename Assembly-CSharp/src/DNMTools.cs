using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using DivinaMProtocol;
using DivinaMProtocol.Common;

/// <summary>
/// Client helpers: message boxes (UIName.CheckBox), capacity and point checks, reward display
/// data, scene loading, sounds and small conversions.
/// </summary>
public static class DNMTools
{
    private const int TEXT_OK = 522;
    private const int TEXT_CANCEL = 523;

    /// <summary>
    /// How a reward of one exchange type is drawn: an icon (item, card, fragment) or a plain
    /// sprite, and its text.
    /// </summary>
    public class RewardItemStruct
    {
        public bool IsItem;
        public bool IsFragment;
        public DNMIcon.IconType itemIconType;
        public string normalRewardIconName;
        public string rewardDescribe;
    }

    #region Messages

    private static ButtonParam Button(string text, UIEventListener.VoidDelegate callback, ButtonParam.MessageBoxButtonType type)
    {
        return new ButtonParam { buttonText = text, buttonCallback = callback, buttonType = type };
    }

    /// <summary>Shows the ERROR_MESSAGE text of a result code.</summary>
    public static void ShowMessage(int id)
    {
        ShowMessage(ConstDataUtil.GetMessage(id));
    }

    public static void ShowMessage(string msg)
    {
        ShowMessage(new MessageBoxShower(msg, Button(ConstDataUtil.GetUIText(TEXT_OK), null, ButtonParam.MessageBoxButtonType.Confirm)));
    }

    public static void ShowMessage(MessageBoxShower shower)
    {
        Singleton<UIManager>.Instance.Popup(UIName.CheckBox, shower);
    }

    public static void ShowMessage(MessageBoxShower shower, bool useTransition, bool option1)
    {
        Singleton<UIManager>.Instance.Popup(UIName.CheckBox, shower, useTransition, option1);
    }

    public static void ShowMessage(string msg, string btnText, UIEventListener.VoidDelegate callback, bool option1 = false)
    {
        Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(msg, Button(btnText, callback, ButtonParam.MessageBoxButtonType.Confirm)), true, option1);
    }

    public static void ShowMessage(string msg, string okText, UIEventListener.VoidDelegate ok, string cancelText, UIEventListener.VoidDelegate cancel = null, bool option1 = false)
    {
        Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(msg, Button(okText, ok, ButtonParam.MessageBoxButtonType.Confirm),
            Button(cancelText, cancel, ButtonParam.MessageBoxButtonType.Cancel)), true, option1);
    }

    public static void ShowRetryDialog(UIEventListener.VoidDelegate onRetry)
    {
        ShowMessage(ConstDataUtil.GetMessage((int)Response_Result.err_NullResponse), ConstDataUtil.GetUIText(TEXT_OK), onRetry);
    }

    /// <summary>Its only button goes back to the start scene.</summary>
    public static void ShowReloginDialog(string message)
    {
        ShowMessage(message, ConstDataUtil.GetUIText(TEXT_OK), go => Singleton<UIManager>.Instance.LoadScene("1AppStartup"));
    }

    public static void ShowPageLoadingUI()
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);
    }

    public static void ShowCardFullMessage()
    {
        ShowMessage((int)Response_Result.err_Battle_CardCapacityFull);
    }

    public static void ShowItemFullMessage()
    {
        ShowMessage((int)Response_Result.err_Battle_ItemCapacityFull);
    }

    public static void ShowDiamondNotEnoughMessage(UIEventListener.VoidDelegate ok = null, UIEventListener.VoidDelegate cancel = null)
    {
        ShowMessage(ConstDataUtil.GetMessage((int)Response_Result.err_NotEnoughDiamond), ConstDataUtil.GetUIText(TEXT_OK), ok, ConstDataUtil.GetUIText(TEXT_CANCEL), cancel);
    }

    /// <summary>A purchase confirmation; onSubmit gets true for confirm, false for cancel.</summary>
    public static void ShowStoreMessage(string title, string header, string footer, CoinType type, int price, Action<bool> onSubmit)
    {
        MessageBoxShower shower = new MessageBoxShower(header + "\n" + footer,
            Button(ConstDataUtil.GetUIText(TEXT_OK), go => { if (onSubmit != null) onSubmit(true); }, ButtonParam.MessageBoxButtonType.Confirm),
            Button(ConstDataUtil.GetUIText(TEXT_CANCEL), go => { if (onSubmit != null) onSubmit(false); }, ButtonParam.MessageBoxButtonType.Cancel));
        shower.strTitle = title;
        ShowMessage(shower);
    }

    #endregion

    #region Checks

    /// <summary>True (and the full message shown) when the backpack, or with includeCards the card box, is full.</summary>
    public static bool CheckCapacityFull(bool includeCards)
    {
        if (ModuleBase<ItemModule>.Instance.IsFull)
        {
            ShowItemFullMessage();
            return true;
        }
        if (includeCards && ModuleBase<CardModule>.Instance.IsFull)
        {
            ShowCardFullMessage();
            return true;
        }
        return false;
    }

    /// <summary>False (and the message shown) when the action points do not cover the cost.</summary>
    public static bool CheckActionPointBeforeClickStage(int cost)
    {
        if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint < cost)
        {
            ShowMessage((int)Response_Result.err_AP_Inadequate);
            return false;
        }
        return true;
    }

    /// <summary>False when a reward of this type cannot be received now (its box is full).</summary>
    public static bool CheckExcnangeValueAvaiable(ExchangeType type, int quantity)
    {
        switch (type)
        {
            case ExchangeType.Item:
                return !ModuleBase<ItemModule>.Instance.IsFull;
            case ExchangeType.Card:
                return !ModuleBase<CardModule>.Instance.IsFull;
        }
        return true;
    }

    /// <summary>The cards or items whose intensity reaches the warning threshold (variable 179).</summary>
    public static List<T> FindWarningCardOrItem<T>(List<T> list)
    {
        int boundary = ConstDataUtil.GetIVariable(HighLevelCardOrItemWarningPanelController.WarningIntensityThresoldID);
        List<T> result = new List<T>();
        if (list == null)
            return result;
        foreach (T x in list)
        {
            CardItem card = x as CardItem;
            BaseItem item = x as BaseItem;
            int intensity = card != null ? card.Data.n_INTENSITY : item != null ? item.Data.n_INTENSITY : 0;
            if (intensity >= boundary)
                result.Add(x);
        }
        return result;
    }

    #endregion

    public static RewardItemStruct GetRewardItemStruct(ExchangeType type, int param, int num)
    {
        RewardItemStruct reward = new RewardItemStruct { normalRewardIconName = string.Empty, rewardDescribe = "x" + num };
        switch (type)
        {
            case ExchangeType.Item:
                reward.IsItem = true;
                reward.itemIconType = DNMIcon.IconType.ITEM;
                reward.rewardDescribe = ConstDataUtil.GetItemName(param) + " x" + num;
                break;
            case ExchangeType.Card:
            case ExchangeType.Fragment:
                reward.IsItem = true;
                reward.IsFragment = type == ExchangeType.Fragment;
                reward.itemIconType = DNMIcon.IconType.CARD;
                reward.rewardDescribe = ConstDataUtil.GetCardName(param) + " x" + num;
                break;
            case ExchangeType.Diamond:
                reward.normalRewardIconName = "U_MAIN_025_FUN_02";
                break;
            case ExchangeType.Friend_Point:
                reward.normalRewardIconName = "U_MAIN_025_FUN_03";
                break;
        }
        return reward;
    }

    #region Replies

    /// <summary>A request callback that hands on replies of type TRes.</summary>
    public static Action<ServerServiceEvent> Reply<TRes>(Action<TRes> onReply) where TRes : Response
    {
        return evt =>
        {
            TRes res = evt.data as TRes;
            if (res != null)
                onReply(res);
        };
    }

    /// <summary>A request callback that hands on replies with the success code and shows any other result.</summary>
    public static Action<ServerServiceEvent> Reply<TRes>(Response_Result success, Action<TRes> onSuccess) where TRes : Response
    {
        return Reply<TRes>(res =>
        {
            if (res.iResultValue != success)
                ShowMessage((int)res.iResultValue);
            else if (onSuccess != null)
                onSuccess(res);
        });
    }

    #endregion

    #region Objects and sprites

    public static GameObject ClonePrefabToParent(GameObject prefab, GameObject parent)
    {
        return NGUITools.AddChild(parent, prefab);
    }

    /// <summary>Sizes the sprite to its image, then scales it to the width keeping the aspect.</summary>
    public static void ScaleWithWidth(UISprite sprite, int width)
    {
        sprite.MakePixelPerfect();
        if (sprite.width > 0)
            sprite.height = sprite.height * width / sprite.width;
        sprite.width = width;
    }

    #endregion

    #region Build and data

    public static byte[] GZipDecompressByte(byte[] bytes)
    {
        using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            zip.CopyTo(output);
            return output.ToArray();
        }
    }

    public static string GetDeviceVersion()
    {
#if UNITY_ANDROID
        return CommonData.AppVersion_Android;
#elif UNITY_IPHONE
        return CommonData.AppVersion_IOS;
#else
        return CommonData.AppVersion_Galnevia;
#endif
    }

    public static int GetClientBuild()
    {
        return CommonData.ClientBuild;
    }

    #endregion

    #region Scenes

    public static void LoadLevel(string scene)
    {
        Singleton<UIManager>.Instance.LoadScene(scene);
    }

    public static void LoadLevel(string scene, bool keepHistory)
    {
        Singleton<UIManager>.Instance.LoadScene(scene, keepHistory);
    }

    /// <summary>Loads the scene, then opens the page with the data once the scene is in.</summary>
    public static void LoadLevel(string scene, UIName page, object data)
    {
        Singleton<UIManager>.Instance.LoadScene(scene);
        Singleton<UIManager>.Instance.StartCoroutine(OpenAfterLoad(scene, page, data));
    }

    private static IEnumerator OpenAfterLoad(string scene, UIName page, object data)
    {
        while (Application.loadedLevelName != scene)
            yield return null;
        yield return null;
        Singleton<UIManager>.Instance.OpenNewPage(page, data);
    }

    #endregion

    #region Sounds

    private static void Play(AudioChannelType channel, string name)
    {
        Singleton<AudioManager>.Instance.Play((int)channel, Resources.Load<AudioClip>(name));
    }

    public static void PlayBGM(string name)
    {
        Play(AudioChannelType.BGM, name);
    }

    public static void PlaySound(string name)
    {
        Play(AudioChannelType.SoundFX, name);
    }

    public static void PlayVoice(string name)
    {
        Play(AudioChannelType.Voice, name);
    }

    public static void StopVoice()
    {
        Singleton<AudioManager>.Instance.Stop((int)AudioChannelType.Voice);
    }

    #endregion
}
