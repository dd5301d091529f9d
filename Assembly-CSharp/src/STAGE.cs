/*
 * A STAGE table row; SaveDataMgr builds its scene list from n_STAGE_NUM and the n_SCENE_ID_ fields
 * by name.
 */
using Galnevia.Common;

public class STAGE : ConstDataRow<STAGE>
{
    public int n_ID;
    public int n_TYPE;
    public int n_COST;
    public int n_LEVEL;
    public int n_STAGE_NUM;
    public int n_CONDITION_ID;
    public int n_STORY_ID;
    public int n_STORY_END_ID;
    public int n_SCENE_ID_1;
}
