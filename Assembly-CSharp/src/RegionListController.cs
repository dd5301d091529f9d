using UnityEngine;

/// <summary>
/// The login screen's region picker (semi-debug): lists the registered regions; a click hands the
/// region to the login screen's SetRegion.
/// </summary>
public class RegionListController : MonoBehaviour
{
	public UIListBase regionList;

	private void Awake()
	{
		regionList.ItemClickEvent += region => SendMessageUpwards("SetRegion", region);
	}

	public void UpdateInfo()
	{
		regionList.DataProvider = Singleton<LoginServerService>.Instance.ListRegion;
	}
}
