/*
 * Tween playback options: Direction uses -1, 0 and 1 for reverse, toggle and forward, and
 * DisableCondition uses the same three values.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable        =  0,
        DisableAfterForward =  1,
    }

    public enum Direction
    {
        Reverse = -1,
        Toggle  = 0,
        Forward = 1,
    }                
}
