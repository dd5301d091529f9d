/*
 * Shows a title in TitleField: OnShow converts the show argument with Convert.ToString, so null
 * gives an empty title, while SetTitle sets the text directly.
 */
using System;
using UnityEngine;

public class TitleBarController : UIView
{ 	
	public UILabel TitleField;
	
	protected override void Awake()
	{
		base.Awake();
	}

	public override bool IsTransiting { get { return false; } }

	protected override void OnShow(object info)
	{
		TitleField.text =Convert.ToString(info);
	}
	
	public void SetTitle(string sText)
	{		
		TitleField.text = sText;
	}
}
