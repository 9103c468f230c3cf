/*
 * Builds a script whose Run evaluates a user-supplied expression against all current processes and
 * returns the result. The expression is spliced into a source template and compiled in the
 * constructor. Run then instantiates the class and returns what its Run produced.
 */
using System.Diagnostics;
using System;

namespace ProcessList
{
    public class LinqScript : CScript
    {
        private string m_sQuery = string.Empty;

        public LinqScript(string _sName, string sQuery, params string[] _aReferencedAssemblies) : base(_sName, _aReferencedAssemblies) 
        {
            // The template declares class Test, so the name passed in must be "Test" for Run to
            // find it. The expression can refer to the local array processes, for example
            // processes.Where(p => p.ProcessName == "x").
            m_sFullSource = "using ProcessList;\r\n" +
                            "using System.Diagnostics;\r\n" +
                            "using System.Linq;\r\n" +
                            "using System.Windows.Forms;\r\n" +
                            "namespace MyProgram\r\n" +
                            "{\r\n" +
                            "    public class Test : IScript\r\n" +
                            "    {\r\n" +
                            "        public object Run(CNode node)\r\n" +
                            "        {\r\n" +
                            "            Process[] processes = Process.GetProcesses();\r\n" +
                            "            var results = {0};\r\n" +
                            "            return results;\r\n" +
                            "        }\r\n" +
                            "    }\r\n" +
                            "}";
            m_sQuery = sQuery;
            m_sFullSource = m_sFullSource.Replace("{0}", m_sQuery);
            Compile(_aReferencedAssemblies);
        }

        public override object Run()
        {
            IScript srcObj = m_CompilerResults.CompiledAssembly.CreateInstance("MyProgram." + m_sName) as IScript;
            // Unlike the base Run, this does not recompile and returns the script's result rather
            // than the script object.
            return srcObj.Run(new CNode("egal"));
        }
    }
}
