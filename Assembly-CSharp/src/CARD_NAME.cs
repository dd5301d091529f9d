/*
 * One card's text row: its id, its name and its s_CV string.
 */
using Galnevia.Common;

public class CARD_NAME : ConstDataRow<CARD_NAME>
{
    public int n_ID;
    public string s_NAME;
    public string s_CV;
}
