/*
 * Draws one guild talent cell: its icon, a marked or normal background, a grey tint for talents
 * not enabled, and the line from its prerequisite talent. Redraw first hides every part and resets
 * the tint, so a reused renderer keeps nothing from its previous item. It then turns on only what
 * the current GuildTalentItem needs.
 */
using UnityEngine;

public class GuildTalentItemRenderer : AbstractSelectorItemRenderer
{
    public GameObject     infoView;

    public ColorController colorController;

    public Color disableColor;

    public UITexture       prerequisiteLine;
    public UITexture       prerequisiteLineGrow;
    public UITweener       growFill;

    public UITexture       backgroundNormal;
    public UITexture       backgroundMarked;

    public DNMIcon         iconField;

    protected override void Redraw()
    {
        GuildTalentItem gti = data as GuildTalentItem;

        NGUITools.SetActive(infoView, false);
        NGUITools.SetActive(prerequisiteLine.gameObject, false);
        NGUITools.SetActive(prerequisiteLineGrow.gameObject, false);

        NGUITools.SetActive(backgroundNormal.gameObject, false);
        NGUITools.SetActive(backgroundMarked.gameObject, false);

        if (colorController != null)
        {
            colorController.ResetColor();
        }

        // With null data every part stays hidden.
        if (gti != null)
        {
            NGUITools.SetActive(infoView, true);

            iconField.UpdateValue(gti.id);

            // Three line cases. When the prerequisite's activeNextGrow flag is set, the grow fill
            // plays from 0. When the prerequisite is enabled, the grow line shows full at 1.
            // Otherwise only the plain line shows, and with no prerequisite there is no line at
            // all.
            if (gti.prerequisiteTalent != null && gti.prerequisiteTalent.activeNextGrow)
            {
                NGUITools.SetActive(prerequisiteLine.gameObject, true);

                prerequisiteLineGrow.fillAmount = 0;
                NGUITools.SetActive(prerequisiteLineGrow.gameObject, true);
                growFill.ResetToBeginning();
                growFill.PlayForward();

                // Clearing the flag on the shared prerequisite makes the animation play once.
                // Later redraws, and other items with the same prerequisite drawn after this one,
                // take the branches below.
                gti.prerequisiteTalent.activeNextGrow = false;
            }
            else if (gti.prerequisiteTalent != null)
            {
                if (gti.prerequisiteTalent.isEnabled)
                {
                    prerequisiteLineGrow.fillAmount = 1.0f;
                    NGUITools.SetActive(prerequisiteLineGrow.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(prerequisiteLine.gameObject, true);
                }
            }
            if (!gti.isEnabled && colorController != null)
            {
                colorController.ChangeColor(disableColor);
            }
            if (gti.isMarked)
            {
                NGUITools.SetActive(backgroundMarked.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(backgroundNormal.gameObject, true);
            }
        }    
    }
}
