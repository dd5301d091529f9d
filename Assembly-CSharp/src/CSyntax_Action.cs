namespace Module_Syntax
{
    /// <summary>A roaming-script command that picks the target of the next action (an AutoCmd).</summary>
    public class CSyntax_Action : CSyntaxItem
    {
        public AutoCmd Cmd { get { return (AutoCmd)m_nCmd; } }
    }
}
