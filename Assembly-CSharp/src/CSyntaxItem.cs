namespace Module_Syntax
{
    /// <summary>One parsed command of an actor's roaming script.</summary>
    public class CSyntaxItem
    {
        public int m_nCmd;
    }
}
