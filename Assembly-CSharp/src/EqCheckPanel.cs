using UnityEngine;

/// <summary>
/// The equipment check popup (UIName.EquipmentCheck): one comparison, which its OK or cancel closes.
/// </summary>
public class EqCheckPanel : UIView
{
	public EqCheckPanelInList checkPanel;

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(checkPanel.m_BtnOK.gameObject).onClick += Close;
		UIEventListener.Get(checkPanel.m_BtnCancel.gameObject).onClick += Close;
	}

	protected override void OnShow(object info)
	{
		NGUITools.SetActive(checkPanel.gameObject, true);
		checkPanel.Redraw(info);
	}

	private void Close(GameObject go)
	{
		Singleton<UIManager>.Instance.Close(this);
	}
}
