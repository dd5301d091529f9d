/*
 * Holds inspector-assigned references to an icon, a button and three labels, and has no behaviour
 * of its own.
 */
using UnityEngine;

public class CardEvolveFertilizerUI : MonoBehaviour
{
    public DNMIcon cardSprite;
    public UILabel buttonLabel;
    public DNMButton ChangeButton;
    public UILabel extraLabel;
    public UILabel lvLabel;
}
