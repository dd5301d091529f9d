/*
 * Turns a numeric command into an action syntax item, returning null for AutoCmd.None or for any
 * number outside the AutoCmd enum.
 */
using System;
using Module_Syntax;

namespace DnmAI
{
    /// <summary>Builds the commands of the roaming scripts ("1;3;…", AutoCmd numbers).</summary>
    public class AICmdFactory
    {
        public void Init()
        {
        }

        public CSyntaxItem CreateAutoCmd(int nCmd)
        {
            if (nCmd == (int)AutoCmd.None || !Enum.IsDefined(typeof(AutoCmd), nCmd))
            {
                return null;
            }
            return new CSyntax_Action { m_nCmd = nCmd };
        }
    }
}
