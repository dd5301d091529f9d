using System.Xml;
using DivinaMProtocol.Login;
using UnityEngine;

/// <summary>
/// App settings. The addresses are settings the host gives at start (PATCH_IP, and the stored
/// "IP" the login address is built from); RetreivePatchUrlRes and the region file change them later.
/// </summary>
public static class Config
{
    /// <summary>
    /// Patch server host (and port), without scheme.
    /// </summary>
    public static string PATCH_IP = "127.0.0.1";

    public static string BulletinURL = string.Empty;
    public static string TermsOfUseUrl = string.Empty;
    public static string TermsOfStoreUrl = string.Empty;
    public static string ContanctUsUrl = string.Empty;
    public static string APP_STORE_URL = string.Empty;
    public static string ANDROID_STORE_URL = string.Empty;

#if SEMI_DEBUG
    public static bool IsSemiDebugMode = true;
#else
    public static bool IsSemiDebugMode;
#endif
    public static byte DownloadPCZ_ON;
    public static string DeviceToken;
    public static ConnectToLoginServerReq.Login_Type LoginType;
    public static XmlDocument regionSettingDoc = new XmlDocument();

    public static string PatchURL
    {
        get { return "https://" + PATCH_IP + "/"; }
    }

    /// <summary>
    /// Built from the stored "IP", the chosen region's LoginServerUrl (host and port).
    /// </summary>
    public static string LoginServerURL
    {
        get { return "https://" + PlayerPrefs.GetString("IP", string.Empty) + "/"; }
    }

    public static string StorePage
    {
#if UNITY_IPHONE
        get { return APP_STORE_URL; }
#else
        get { return ANDROID_STORE_URL; }
#endif
    }

    public static bool EnableActionPointNotification { get { return GetFlag("ActionPointNotification"); } set { SetFlag("ActionPointNotification", value); } }
    public static bool EnableChallengePointNotification { get { return GetFlag("ChallengePointNotification"); } set { SetFlag("ChallengePointNotification", value); } }
    public static bool EnableBattleMessageNotification { get { return GetFlag("BattleMessageNotification"); } set { SetFlag("BattleMessageNotification", value); } }
    public static bool EnableTreasurePointNotification { get { return GetFlag("TreasurePointNotification"); } set { SetFlag("TreasurePointNotification", value); } }

    private static bool GetFlag(string key)
    {
        return PlayerPrefs.GetInt(key, 1) == 1;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
