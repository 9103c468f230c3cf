/*
 * Reads a LINQ expression from the named file and hands the whole text to a new LinqAction,
 * returning its matches.
 */
using System.IO;
using System.Diagnostics;
using System;
using System.Collections.Generic;

namespace ProcessList
{
    public class LinqFileAction : ConsoleAction
    {
        public override List<Process> Match(string sFileName)
        {
            if ( ! File.Exists(sFileName))
            {
                Console.WriteLine("File {0} does not exist.", sFileName);                
                // Callers get null here rather than an empty list.
                return null;
            }

            string sLinqExpression = File.ReadAllText(sFileName);

            return new LinqAction().Match(sLinqExpression);
        }

        public static string GetConsoleParameter()
        {
            return "/lf";
        }
    }
}
