/*
 * Lets the player enter a new name. The confirm button is enabled only while the input has text. A
 * click checks the name against the dirty-name filter, then sends a change request to the game
 * server. On result 2300 the cached player name is updated, and any non-null response shows its
 * result message and returns to the previous page.
 */
using UnityEngine;
using DivinaMProtocol.Common;

public class ChangePlayerNameUIController : UIViewContainer
{
	public UIButton btnConfirm;

	public UIInput inputName;

	public override string Title
	{
		get { return ConstDataUtil.GetUIText(928); }
	}

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(btnConfirm.gameObject).onClick += OnConfirmClick;
		EventDelegate.Add(inputName.onChange, InputHandler);


		// In NGUI's UIInput a limit of 0 removes the length cap, so the client applies no length
		// check.
		inputName.characterLimit = 0;
	}

	protected override void OnShow(object info)
	{
		inputName.text = string.Empty;
		// Called directly so the button starts disabled for the cleared field.
		InputHandler();
	}

	protected override void OnHide()
	{
	}

	protected override void OnHideLater()
	{
	}

	protected override void OnReset()
	{
	}

	protected override void OnShowLater()
	{
	}
	
	/// <summary>
	/// 입력을 검사 한다.
	/// </summary>
	private void InputHandler()
	{
		if (string.IsNullOrEmpty(inputName.text))
		{
			btnConfirm.isEnabled = false;
		}
		else
		{
			btnConfirm.isEnabled = true;
		}
	}
	
	/// <summary>
	/// OK 버튼을 누르면 이름 변경한다.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnConfirmClick(GameObject go)
	{
		string name = inputName.text;
		
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		if (ConstDataUtil.CheckDirtyName(name))
		{
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(570));
			return;
		}

        Singleton<GameServerService>.Instance.SendCommand(new ChangeNameReq() { Name = name }, (ServerServiceEvent evt) =>
        {
            ChangeNameRes response = evt.data as ChangeNameRes;

            if (response != null)
            {
                if ((int)response.iResultValue == 2300)
                {
                    ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Name = name;
                }

                DNMTools.ShowMessage((int)response.iResultValue);

                Singleton<UIManager>.Instance.OpenPrevPage(null);
            }
        }, false);
	}
}
