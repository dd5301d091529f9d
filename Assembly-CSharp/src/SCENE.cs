/*
 * A SCENE table row: a scene's boss and its entry type, mob counts and three mob IDs, move time,
 * run type and value, model and music.
 */
using Galnevia.Common;

public class SCENE : ConstDataRow<SCENE>
{
    public int n_ID;
    public int n_BOSS_ID;
    public int n_BOSS_IN_TYPE;
    public int n_VALUE;
    public int n_MOB_BORN_NUM;
    public int n_MOB_HIDE_NUM;
    public int n_MOB_ID_1;
    public int n_MOB_ID_2;
    public int n_MOB_ID_3;
    public int n_MOVE_TIME;
    public int n_RUN1_TYPE;
    public int n_RUN1_VALUE3;
    public string s_MODLE_ID;
    public string s_MUSIC;
}
