/*
 * A SCENE_NAME table row: an ID with its name text.
 */
using Galnevia.Common;

public class SCENE_NAME : ConstDataRow<SCENE_NAME>
{
    public int n_ID;
    public string s_NAME;
}
