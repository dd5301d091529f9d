/*
 * Message view with a confirm button: confirming records that the branch list should be shown and
 * then closes the view through UIManager, and ShowBranchList exposes that flag to readers.
 */
using UnityEngine;
using Galnevia.Module;
using Galnevia.Core;
using UnityEngine.Events;
using DivinaMProtocol.Common;
using DNM.Core.NGUI;
using Galnevia.Common;
using DivinaMProtocol.GameData;

public class BranchMessage : UIView
{
	public UISprite confirmButton = null;
    private bool showBranchList = false;
    public bool ShowBranchList
    {
        get { return showBranchList; }
    }

	protected override void Awake()
	{
        base.Awake();
		UIEventListener.Get(confirmButton.gameObject).onClick += ConfirmBtnClickHandler;
	}

    private void ConfirmBtnClickHandler(GameObject go)
    {
        // The flag is set before Close so it already reads true while the view is closing.
        showBranchList = true;
        Singleton<UIManager>.Instance.Close(UIName.BranchMessage);
    }

    private void PanelClickHandler(GameObject go)
    {
        Singleton<UIManager>.Instance.Close(UIName.BranchMessage);
    }
}
