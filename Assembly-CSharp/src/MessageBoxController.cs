using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message box (UIName.CheckBox, UIName.GuildWarMessageBox) showing a MessageBoxShower: the title, the
/// message and one button per ButtonParam; a click closes the box, then runs the button's callback.
/// </summary>
public class MessageBoxController : UIView
{
    public UILabel TitleField;
    public UILabel MessageField;

    private readonly List<GameObject> buttons = new List<GameObject>();

    protected override void OnShow(object info)
    {
        MessageBoxShower shower = info as MessageBoxShower ?? new MessageBoxShower(null);
        TitleField.text = shower.strTitle;
        TitleField.color = shower.titleColor;
        MessageField.text = shower.strMessage;

        buttons.ForEach(NGUITools.Destroy);
        buttons.Clear();
        // A box given no button gets a confirm button (UI text 522, the callers' confirm text) to close it.
        ButtonParam[] buttonParams = shower.buttons != null && shower.buttons.Length > 0
            ? shower.buttons
            : new ButtonParam[] { new ButtonParam { buttonText = ConstDataUtil.GetUIText(522) } };
        foreach (ButtonParam param in buttonParams)
        {
            GameObject go = new GameObject("Button - " + buttons.Count);
            go.transform.SetParent(transform, false);
            go.AddComponent<UIButton>();
            go.AddComponent<UILabel>().text = param.buttonText;
            UIEventListener.VoidDelegate callback = param.buttonCallback;
            UIEventListener.Get(go).onClick = delegate(GameObject button)
            {
                Singleton<UIManager>.Instance.Close(this, false);
                if (callback != null)
                {
                    callback(button);
                }
            };
            buttons.Add(go);
        }
    }
}
