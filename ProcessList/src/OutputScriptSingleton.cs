/*
 * Holds one compiled output script for the whole program, built once by the static constructor
 * before Instance is first read. The output statement comes from processOutputDefinitionCode.cs in
 * the current working directory when that file exists. Otherwise it defaults to writing the
 * process with Console.WriteLine.
 */
using System.IO;
using System;
using System.Linq;

namespace ProcessList
{
    public class OutputScriptSingleton
    {
        private static IScript processOutputScript = null;

        static OutputScriptSingleton()
        {
            InitializeScript();
        }

        public static IScript Instance
        {
            get { return processOutputScript; }
        }

        private OutputScriptSingleton()
        {
        }

        private static void InitializeScript()
        {
            // if the code file exists the output code is loaded from it, otherwise the default output is used
            string sFilename = "processOutputDefinitionCode.cs";
            string sProcessOutputCodeDefinition = File.Exists(sFilename) ? File.ReadAllText(sFilename) : "Console.WriteLine(_process);";
            OutputScript outputScript = new OutputScript("ProcessOutput", sProcessOutputCodeDefinition, new string[] { "System.Core.dll", "mscorlib.dll", "System.dll", "ProcessList.exe", "System.Windows.Forms.dll" });
            // The cast relies on OutputScript.Run returning the script object itself.
            processOutputScript = (IScript)outputScript.Run();
        }
    }
}
