/*
 * Compiles the given LINQ expression into a script, runs it, and treats the result as a sequence
 * of processes. Each process is printed through the shared output script and collected into the
 * inherited list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.Collections;

namespace ProcessList
{
    public class LinqAction : ConsoleAction
    {
        public override List<Process> Match(string linqExpression)
        {
            try
            {
                LinqScript linqScript = new LinqScript("Test", linqExpression, new string[] { "System.Core.dll", "mscorlib.dll", "System.dll", "ProcessList.exe", "System.Windows.Forms.dll" });
                IEnumerable list = (IEnumerable)linqScript.Run();
                // Each element is cast to Process, so a query yielding other types throws
                // InvalidCastException, which the catch below reports.
                foreach (Process process in list)
                {
                    OutputScriptSingleton.Instance.Run(new CNode(process));
                    m_aProcessList.Add(process);
                }
            }
            catch (Exception ex)
            {
                // Any exception is printed rather than rethrown, so the returned list may be
                // partial or empty.
                Console.WriteLine(ex.ToString());
            }

            return m_aProcessList;
        }

        public static string GetConsoleParameter()
        {
            return "/l";
        }
    }
}
