/*
 * Edits the player's profile note. OnShow fills the input with the cached note, or with a default
 * UI text when there is none, and shows the limit taken from the MESSAGE_LIMIT variable. Confirm
 * rejects empty text and text caught by the dirty-word filter, then sends the note to the server.
 * The callback stores the note in the cached player data only on result 2301, then shows the
 * result message and goes back to the previous page.
 */
using UnityEngine;

public class ChangePlayerNoteController : UIViewContainer
{
	public UIButton btnConfirm;
	public UIInput inputNote;
    public UILabel LimitLabel;

    /// <summary>
    /// Holds the text that was last sent, so the asynchronous callback copies exactly that text
    /// into player data even if the input has changed in the meantime.
    /// </summary>
    private string SendNote = null;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(1329); }
    }

    protected override void Awake()
    {
		base.Awake();
		UIEventListener.Get(btnConfirm.gameObject).onClick += OnConfirmClick;
		EventDelegate.Add(inputNote.onChange, InputHandler);
    }

    protected override void OnShow(object info)
    {
        if (string.IsNullOrEmpty(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Note))
        {
            // The field is never left empty here, so the confirm button starts enabled.
            inputNote.text = ConstDataUtil.GetUIText(1347);
        }
        else
        {
            inputNote.text = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Note;
        }

        LimitLabel.text = ConstDataUtil.GetUIText(1328, ConstDataUtil.GetIVariable("MESSAGE_LIMIT"));

		InputHandler();
    }

	/// <summary>
	/// 입력을 검사 한다.
	/// </summary>
	private void InputHandler()
	{
		if (string.IsNullOrEmpty(inputNote.text))
		{
			btnConfirm.isEnabled = false;
		}
		else
		{
			btnConfirm.isEnabled = true;
		}
	}
	
	/// <summary>
	/// OK 버튼을 누르면 코멘트 변경 메세지 보낸다.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnConfirmClick(GameObject go)
	{
        SendNote = inputNote.text;
        
        if (string.IsNullOrEmpty(SendNote))
		{
			return;
		}

        if (ConstDataUtil.CheckDirtyWord(SendNote))
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1327));
            return;
        }

        Singleton<GameServerService>.Instance.SendCommand(new DivinaMProtocol.Player.PlayerNoteReq() { Note = SendNote }, PlayerNoteCallBack, false);
	}

    private void PlayerNoteCallBack(ServerServiceEvent evt)
    {
        DivinaMProtocol.Player.PlayerNoteRes response = evt.data as DivinaMProtocol.Player.PlayerNoteRes;

        if (response != null)
        {
            if ((int)response.iResultValue == 2301)
            {
                ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Note = SendNote;
            }
            
            DNMTools.ShowMessage((int)response.iResultValue);

            Singleton<UIManager>.Instance.OpenPrevPage(null);
        }
    }
}
