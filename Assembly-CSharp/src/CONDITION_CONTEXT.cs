/// <summary>
/// Condition kinds, zero meaning none: HP thresholds, clone stop-use, stage creature and stage
/// type.
/// </summary>
public enum CONDITION_CONTEXT
{
    eNULL = 0,
    eHpMaxLessEq = 1,
    eHpMaxGreatEq = 2,
    eCloneStopUse = 3,
    eStageCreature = 4,
    eStageType = 5,
}
