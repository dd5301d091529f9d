/*
 * Shows an item icon for an item ID and forwards clicks up the hierarchy with the current Type as
 * payload. Setting Type or ItemID calls Invalidate. Redraw then hides the icon for IDs zero or
 * below, or otherwise loads the ID into it. OnClick sends the message named by UpwardFunctionName,
 * which subclasses set.
 */
using UnityEngine;

public class BaseItemRenderer<T> : UIComponent
{
  public UISprite spriteBackGround;
  public DNMIcon iconItemIcon;
  private T type;
  private int iItemID;
  protected string UpwardFunctionName;

  public T Type
  {
    get { return type; }
    set
    {
      type = value;
      Invalidate();
    }
  }
  public int ItemID
  {
    get { return iItemID; }
    set
    {
      iItemID = value;
      Invalidate();
    }
  }

  protected override void Initialize()
  {
    Invalidate();
  }

  protected override void Redraw()
  {
    if (ItemID <= 0)
    {
      NGUITools.SetActive(this.iconItemIcon.gameObject, false, false);
      return;
    }

    NGUITools.SetActive(this.iconItemIcon.gameObject, true, false);
    this.iconItemIcon.UpdateValue(this.ItemID);
  }

  protected override void Destroy()
  {
  }

  public virtual void OnClick()
  {
    this.SendMessageUpwards(this.UpwardFunctionName, this.Type, SendMessageOptions.DontRequireReceiver);
  }

  public virtual void ShowGameObj(bool bShow)
  {
    if (this.CachedGameObject == null)
    {
      return;
    }
    NGUITools.SetActive(this.CachedGameObject, bShow);
  }
}
