/*
 * Opens the official game community on Android. It asks the package manager for the community
 * app's launch intent and, if there is one, starts a VIEW intent on the app's game-community URI.
 * Otherwise it opens the community landing page in the browser. Both routes pass the game id and a
 * back scheme so the player can return to the game.
 */
using System;
using UnityEngine;

public class CommunityBridge {

	private static void OpenOfficialCommunity_android() {
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				using (AndroidJavaObject packageMgr = currentActivity.Call<AndroidJavaObject> ("getPackageManager")) {
					AndroidJavaObject launch = null;
					try {
						// A throw here is treated the same as a missing app: launch stays null and
						// the web page opens instead.
						launch = packageMgr.Call<AndroidJavaObject> ("getLaunchIntentForPackage", "com.kayac.nakamap");
					} catch (Exception) {
						// swallow
					}

					string community_id = "YOUR_LOBI_GAME_ID";
					// 稼働端末のパッケージ名
					string d_scheme = "com.garvetor.divinacute.google:";
					if (launch == null) {
						// Lobiアプリがインストールされていない時はLPの遷移
						Application.OpenURL (string.Format ("https://web.lobi.co/special/community-lp/{0}?backScheme={1}", community_id, d_scheme));
					} else {
						// The launch intent only served to detect the app, so it is released
						// before a separate VIEW intent is built.
						launch.Dispose ();
						using (AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent")) {
							using (AndroidJavaClass uri = new AndroidJavaClass ("android.net.Uri")) {
								intent.Call<AndroidJavaObject> ("setAction", "android.intent.action.VIEW");
								intent.Call<AndroidJavaObject> ("setData", uri.CallStatic<AndroidJavaObject> ("parse", string.Format ("lobi://game_community?gameId={0}&backScheme={1}", community_id, d_scheme)));
								currentActivity.Call ("startActivity", new object[] { intent });
							}
						}
					}
				}
			}
		}
	}

	public static void officialCommunityHandler(){

		OpenOfficialCommunity_android ();

	}
}
