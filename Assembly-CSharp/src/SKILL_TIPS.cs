/*
 * A skill tip row: an ID with the tip's name and content text.
 */
using Galnevia.Common;

public class SKILL_TIPS : ConstDataRow<SKILL_TIPS>
{
    public int n_ID;
    public string s_NAME;
    public string s_CONTENT;
}
