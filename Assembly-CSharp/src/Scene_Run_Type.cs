/// <summary>How a scene is run (SCENE n_RUN1_TYPE); Time has a time limit of n_RUN1_VALUE3 seconds.</summary>
public enum Scene_Run_Type
{
    None = 0,
    Time = 1,
}
