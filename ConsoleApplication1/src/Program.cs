/*
 * Prints the name and ID of every running process whose name contains the first command-line
 * argument as a case-sensitive substring.
 */
using System;
using System.Linq;
using System.Diagnostics;



namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            // Without this guard, reading args[0] below would throw when no argument is given.
            if (args.Length == 0)
            {
                return;
            }
            Process[] oProc = Process.GetProcesses();

            for (int i = 0; i < oProc.Length; i++)
            {
                Process p = oProc[i];
                if (p.ProcessName.Contains(args[0]))
                {
                    Console.WriteLine("Process: {0} ID: {1}", p.ProcessName, p.Id);
                }
            }
        }
    }
}
