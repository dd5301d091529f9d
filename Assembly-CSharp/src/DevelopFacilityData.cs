/*
 * A clickable facility slot that asks the DevelopUIController to open the upgrade view when its
 * type is positive.
 */
using Galnevia.Common;
using UnityEngine;

public class DevelopFacilityData : MonoBehaviour
{
    public UISprite facilityIconSprite;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISprite backgroundSprite;
    public int type;
    public int level;

    public DevelopUIController developUIController;

    void OnClick()
    {
		if (type <= 0) {
			return;
		}
        // SendMessage reaches the private ShowUpgradeUI by name and passes this object so the
        // receiver can read its type.
        developUIController.SendMessage("ShowUpgradeUI", gameObject);
		Debug.Log ("Click");
    }
}
