using System;
using System.Collections.Generic;
using Module_Syntax;

namespace DnmAI
{
    /// <summary>Builds the commands of the roaming scripts ("1;3;…", AutoCmd numbers).</summary>
    public class AICmdFactory
    {
        private HashSet<int> m_setAutoCmd = null;

        public void Init()
        {
            m_setAutoCmd = new HashSet<int>();
            foreach (AutoCmd cmd in Enum.GetValues(typeof(AutoCmd)))
            {
                if (cmd != AutoCmd.None)
                {
                    m_setAutoCmd.Add((int)cmd);
                }
            }
        }

        public CSyntaxItem CreateAutoCmd(int nCmd)
        {
            if (m_setAutoCmd == null || !m_setAutoCmd.Contains(nCmd))
            {
                return null;
            }
            return new CSyntax_Action { m_nCmd = nCmd };
        }
    }
}
