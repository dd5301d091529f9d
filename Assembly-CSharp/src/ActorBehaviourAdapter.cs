/*
 * Forwards the AI's calls to an Actor3DBehaviour. SetBehaviour must come first, since every other
 * member dereferences m_Behaviour.
 */
using UnityEngine;

/// <summary>The AI's handle on an actor's model.</summary>
public class ActorBehaviourAdapter
{
    public Actor3DBehaviour m_Behaviour = null;

    public Transform CachedTransform { get { return m_Behaviour.CachedTransform; } }

    public void SetBehaviour(Actor3DBehaviour behaviour)
    {
        m_Behaviour = behaviour;
    }

    public void DoCmd(ActorCommand cmd)
    {
        m_Behaviour.DoCommand(cmd);
    }

    public void UpdateLifeBar()
    {
        // Always passes true, so the bar is shown.
        m_Behaviour.UpdateLifeBar(true);
    }
}
