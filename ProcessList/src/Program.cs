/*
 * Entry point that picks a matching mode from the second argument and passes the first argument to
 * the registered action. Only LINQ (/l) and LINQ_FILE (/lf) have actions. The default mode,
 * STRING_MATCH, has none, so without a recognised second argument the program reports an unknown
 * parameter.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;

namespace ProcessList
{
    public enum MODE { STRING_MATCH, LINQ, REGEX, LINQ_FILE, HELP, WILDCARD, UNKNOWN }
    
    class Program
    {
        static MODE MATCH_MODE = MODE.STRING_MATCH;
        static Dictionary<MODE, ConsoleAction> consoleAction = new Dictionary<MODE, ConsoleAction>();

        static void Main(string[] args)
        {
            bool bHaveWrongArgumentCount = false;
            // Net effect: zero, one or two arguments are accepted; three or more are rejected.
            if (args.Length != 2) bHaveWrongArgumentCount = true;
            if (args.Length == 1) bHaveWrongArgumentCount = false;
            if (args.Length == 0) bHaveWrongArgumentCount = false;
            if (bHaveWrongArgumentCount)
            {
                Console.WriteLine(MATCH_MODE.ToString());
                Console.WriteLine("There is no specification with {0} parameters.", args.Length);
            }
            else
            {
                consoleAction.Add(MODE.LINQ, new LinqAction());
                consoleAction.Add(MODE.LINQ_FILE, new LinqFileAction());

                if (args.Length > 1) 
                {
                    // Both checks run in turn, and an unrecognised second argument leaves the mode
                    // at STRING_MATCH.
                    MATCH_MODE = args[1] == LinqAction.GetConsoleParameter() ? MODE.LINQ : MATCH_MODE;
                    MATCH_MODE = args[1] == LinqFileAction.GetConsoleParameter() ? MODE.LINQ_FILE : MATCH_MODE;

                    Console.WriteLine("MatchMode: {0}", MATCH_MODE.ToString());
                }

                // Modes without a registered action, including the default, end here.
                if ( ! consoleAction.ContainsKey(MATCH_MODE))
                {
                    Console.WriteLine("Unknown parameter specification.");
                }
                else
                {
                    if (args.Length == 0) 
                    {
                        args = new string[] { string.Empty };
                    }

                    // The returned list is not used; matched processes are already printed by
                    // LinqAction through the output script.
                    consoleAction[MATCH_MODE].Match(args[0]);

                    // Waits for a key so the output stays visible before the program exits.
                    Console.ReadKey();
                }
            }
        }       
    }
}
