/*
 * A constant data row tying a card id to a stage range and textures.
 */
using Galnevia.Common;

public class BRANCH : ConstDataRow<BRANCH>
{
    public int n_ID;
    public int n_CARD_ID;
    public int n_STAGE_BEGIN;
    public int n_STAGE_END;
    public int n_TEXTURES;
}
