/*
 * Compiles a ProcessOutput class whose Output method body is the supplied code, and exposes an
 * instance of it as an IScript. The code sits inside Output(Process _process), so it can use
 * _process, the static counter i, ResetCount and Verbose. Verbose formats the name, main window
 * handle and title as "[name] [handle] [title]". Compilation happens in the constructor. Run only
 * creates the instance and returns it without calling it. Callers then invoke IScript.Run with a
 * CNode wrapping a Process, which casts node.Value back to Process and passes it to Output.
 */
using System.Diagnostics;
using System;
namespace ProcessList
{
    public class OutputScript : CScript
    {
        private string m_sQuery = string.Empty;

        public OutputScript(string _sName, string sQuery, params string[] _aReferencedAssemblies) : base(_sName, _aReferencedAssemblies)
        {
            // The counter i and the helpers are static, so any state the output code keeps in i is
            // shared by every call for as long as the compiled assembly is loaded.
            m_sFullSource = "using ProcessList;\r\n" +
                            "using System;\r\n" +
                            "using System.Collections.Generic;\r\n" +
                            "using System.Diagnostics;\r\n" +
                            "using System.Linq;\r\n" +
                            "using System.Text;\r\n" +
                            "\r\n" +
                            "namespace MyProgram\r\n" +
                            "{\r\n" +
                            "    /// <summary>\r\n" +
                            "    /// Just used to output processes\r\n" +
                            "    /// </summary>\r\n" +
                            "    public class ProcessOutput : IScript\r\n" +
                            "    {\r\n" +
                            "        private static int i = 0;\r\n" +
                            "\r\n" +
                            "        public static void ResetCount()\r\n" +
                            "        {\r\n" +
                            "            i = 0;\r\n" +
                            "        }\r\n" +
                            "\r\n" +
                            "        public static void OutputAll()\r\n" +
                            "        {\r\n" +
                            "            Process[] processes = Process.GetProcesses();\r\n" +
                            "            foreach (Process actualprocess in processes)\r\n" +
                            "            {\r\n" +
                            "                Output(actualprocess);\r\n" +
                            "            }\r\n" +
                            "        }\r\n" +
                            "\r\n" +
                            "        public static void Output(Process _process)\r\n" +
                            "        {\r\n" +
                            "            {CODE}\r\n" +
                            "        }\r\n" +
                            "\r\n" +
                            "        public object Run(CNode node)\r\n" +
                            "        {\r\n" +
                            "            Output((Process)node.Value);\r\n" +
                            "            return null;\r\n" +
                            "        }\r\n" +
                            "\r\n" +
                            "        private static string Verbose(Process _process)\r\n" +
                            "        {\r\n" +
                            "            return string.Format(\"[{0}] [{1}] [{2}]\", _process.ProcessName, /*_process.MainModule*/  _process.MainWindowHandle, _process.MainWindowTitle);\r\n" +
                            "        }\r\n" +
                            "    }\r\n" +
                            "}";
            m_sQuery = sQuery;
            // The code replaces the {CODE} marker verbatim, so it must be valid statements for a
            // void method; a syntax error is only printed by Compile.
            m_sFullSource = m_sFullSource.Replace("{CODE}", m_sQuery);
            Compile(_aReferencedAssemblies);
        }

        public override object Run()
        {
            // The name must be "ProcessOutput" to match the class declared in the template.
            IScript srcObj = m_CompilerResults.CompiledAssembly.CreateInstance("MyProgram." + m_sName) as IScript;

            // The instance itself is returned, so the caller decides when output happens, once per
            // Run call with a process.
            return srcObj;
        }
    }
}
