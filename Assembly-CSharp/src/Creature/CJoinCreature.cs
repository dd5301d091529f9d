namespace Creature
{
    /// <summary>Join setting of a first-wave mob.</summary>
    public class CJoinCreature
    {
    }
}
