/*
 * Loads the next scene in build order when clicked or called statically.
 */
using UnityEngine;

public class SelectScene : MonoBehaviour {

	public static int		m_nSceneID;
	
	void Start () 
	{
	
	}
	
	public static void DoCmd()
	{
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	void OnClick()
	{
		DoCmd();
	}
	
}
