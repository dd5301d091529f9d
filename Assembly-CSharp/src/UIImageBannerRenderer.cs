using DivinaMProtocol.Common;
using UnityEngine;

/// <summary>
/// One image of a UIImageBanner and the banner info it came from (null for a plain URL).
/// </summary>
public class UIImageBannerRenderer : MonoBehaviour
{
	public BannerInfo bannerInfo;
}
