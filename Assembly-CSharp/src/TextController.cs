/*
 * A simple text window. Show fills the title and body from a TextParam and reveals groupObject,
 * Hide hides it, and the return button calls Return with HelpID.
 */
using System;
using UnityEngine;

public class TextController : UIWindow<TextController>
{
    public GameObject groupObject;
    public UIButton ReturnBtn;
    public DNMText TitleText;
    public UILabel content;
    int mhelpid;

       public int HelpID
        {
            get { return mhelpid; }
            set { mhelpid = value; }
        }
       private void Start()
       {
           UIEventListener.Get(ReturnBtn.gameObject).onClick += ReturnHandler;
       }

       public override void Show(System.Object obj = null)
       {
           NGUITools.SetActive(groupObject, true);
           if (obj != null)
           {
               // Any non-null argument must be a TextParam, since another type throws on this
               // cast; null just shows the window with its previous text.
               TextParam textparam=(TextParam)obj;
               TitleText.Text = textparam.title;
               content.text = textparam.content;
           }
       }

    public override void Hide()
    {
        NGUITools.SetActive(groupObject, false);
    }

    void ReturnHandler(GameObject go)
    {
        Return(HelpID);
    }



}
