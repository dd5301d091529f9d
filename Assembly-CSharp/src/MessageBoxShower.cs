using UnityEngine;

/// <summary>
/// What a message box shows: the message, an optional title and the buttons.
/// </summary>
public class MessageBoxShower
{
    public string strMessage;
    public ButtonParam[] buttons;
    public string strTitle;
    public Color titleColor = Color.white;

    public MessageBoxShower(string message, params ButtonParam[] buttons)
    {
        strMessage = message;
        this.buttons = buttons;
    }

    public void SetTitle(string title, Color color)
    {
        strTitle = title;
        titleColor = color;
    }
}
