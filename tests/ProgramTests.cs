/*
 * Tests drive a process-listing program three ways: by calling the Main of a separate assembly
 * through reflection, by calling the match actions directly, and by running the ProcessList
 * executable under mono as a child process. In-process tests read what the code prints by swapping
 * Console.Out, while child-process tests read the child's redirected standard output. The test
 * process itself is the process to find, by name and id, so the assertions hold whatever else is
 * running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ProcessList;
using Xunit;

// The tests swap Console.Out, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgramTests
{
    static readonly Process Self = Process.GetCurrentProcess();
    /// <summary>
    /// For id 4242 this gives the query text "processes.Where(p =&gt; p.Id == 4242)", which selects
    /// only this test process.
    /// </summary>
    static readonly string OwnQuery = "processes.Where(p => p.Id == " + Self.Id + ")";

    static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Restoring in finally keeps later tests writing to the real console even when the action
        // throws, such as a failing Assert inside it.
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // Starts a program with mono in its own process, from the given folder and with standard input closed.
    static string Start(string directory, string program, params string[] args)
    {
        // Each argument is wrapped in double quotes so query text that contains spaces reaches the
        // child as one argument.
        var info = new ProcessStartInfo("mono", program + " " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
        {
            WorkingDirectory = directory,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Close();
            // Output is read to the end before WaitForExit, so a full output pipe cannot leave the
            // child blocked while this process waits.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void ConsoleApplication1ListsProcessesWhoseNameContainsTheArgument()
    {
        // Main is looked up as a non-public static method of the loaded assembly.
        MethodInfo main = Assembly.LoadFrom("ConsoleApplication1.exe").GetType("ConsoleApplication1.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        // The expected line ends in "\n" alone.
        Assert.Contains("Process: " + Self.ProcessName + " ID: " + Self.Id + "\n", Capture(() => main.Invoke(null, new object[] { new[] { Self.ProcessName } })));
        Assert.Equal("", Capture(() => main.Invoke(null, new object[] { new string[0] })));
    }

    [Fact]
    public void LinqActionOutputsAndReturnsTheSelectedProcesses()
    {
        var action = new LinqAction();
        // The Assert runs inside Capture, so the returned ids are checked and Match's printed
        // output is kept in one step.
        string output = Capture(() => Assert.Equal(new[] { Self.Id }, action.Match(OwnQuery).Select(p => p.Id)));
        Assert.Contains("System.Diagnostics.Process (" + Self.ProcessName + ")", output);
    }

    [Fact]
    public void LinqActionPrintsCompileAndCastFailures()
    {
        // A query that fails to compile yields an empty result, and the printed message must name
        // the missing member.
        string output = Capture(() => Assert.Empty(new LinqAction().Match("processes.Where(p => p.NoSuchMember)")));
        Assert.Contains("NoSuchMember", output);
        Assert.Contains("Exception", output);

        // A query that selects ints instead of processes also yields an empty result.
        output = Capture(() => Assert.Empty(new LinqAction().Match("processes.Select(p => p.Id)")));
        Assert.Contains("System.InvalidCastException", output);
    }

    [Fact]
    public void LinqFileActionRunsTheQueryInTheFile()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, OwnQuery);
        try
        {
            string output = Capture(() => Assert.Equal(new[] { Self.Id }, new LinqFileAction().Match(file).Select(p => p.Id)));
            Assert.Contains("System.Diagnostics.Process (" + Self.ProcessName + ")", output);
        }
        finally { File.Delete(file); }

        // The file was deleted above, so Match now returns null and prints only this message.
        Assert.Equal("File " + file + " does not exist.\n", Capture(() => Assert.Null(new LinqFileAction().Match(file))));
    }

    [Fact]
    public void OutputDefinitionFileReplacesTheDefaultOutput()
    {
        // A new folder holds a copy of the executable next to the output definition file.
        string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(directory);
        try
        {
            File.Copy("ProcessList.exe", Path.Combine(directory, "ProcessList.exe"));
            // The test expects the counter i to print 1 for the first match.
            File.WriteAllText(Path.Combine(directory, "processOutputDefinitionCode.cs"),
                "i++; Console.WriteLine(\"{0}: {1} {2}\", i, _process.Id, Verbose(_process));");
            // The "/l" switch selects LINQ matching, as the next assertion checks.
            string output = Start(directory, "ProcessList.exe", OwnQuery, "/l");
            Assert.Contains("MatchMode: LINQ\n", output);
            Assert.Contains("1: " + Self.Id + " [", output);
        }
        finally { Directory.Delete(directory, true); }
    }

    /// <summary>
    /// Each row gives the full expected output for the given arguments.
    /// </summary>
    [Theory]
    [InlineData("STRING_MATCH\nThere is no specification with 3 parameters.\n", "a", "b", "c")]
    [InlineData("Unknown parameter specification.\n", "a")]
    [InlineData("MatchMode: STRING_MATCH\nUnknown parameter specification.\n", "a", "/x")]
    public void ProcessListRejectsUnknownArguments(string expected, params string[] args)
    {
        Assert.Equal(expected, Start(Environment.CurrentDirectory, "ProcessList.exe", args));
    }
}
