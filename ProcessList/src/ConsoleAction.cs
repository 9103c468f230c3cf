/*
 * Base for actions that turn one console argument into a list of matched processes.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ProcessList
{
    public abstract class ConsoleAction
    {
        protected List<Process> m_aProcessList = new List<Process>();

        public abstract List<Process> Match(string sExpression);
    }
}
