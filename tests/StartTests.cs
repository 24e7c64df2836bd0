/*
 * Builds a throwaway SVN repository and workspace under the temp folder, starts Integra.exe under
 * mono in a Release bin folder inside that workspace, and drives it by writing commands to its
 * standard input. Its output is collected on another thread and polled for "Done" once "run" is
 * sent. After "good bye", xdotool finds the log message dialog and types "closing" into it. The
 * test passes if the process exits, svn log of the script shows "closing", and settings.xml still
 * exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // The program started as the README says, driven by voice commands typed on its input, closed with an SVN log message.
    public class StartTests
    {
        static string svn(string arguments) { return RunExternalProgram.run("svn", arguments); }

        [Fact]
        public void VoiceCommandsRunTheScriptAndClosingCommitsWithTheLogMessage()
        {
            var root = Path.Combine(Path.GetTempPath(), "integra-start-" + Guid.NewGuid().ToString("N"));
            // The bin folder sits five levels below workspace, which the relative script path in
            // settings.xml depends on.
            var bin = Path.Combine(root, "workspace/Integra/Integra/bin/x64/Release");
            Directory.CreateDirectory(bin);
            RunExternalProgram.run("svnadmin", "create " + root + "/repository");
            svn("checkout file://" + root + "/repository " + root + "/workspace --force");
            Directory.CreateDirectory(root + "/workspace/Script");
            new SerializableHashtable { { "code", "a = 1;\n" } }.write(root + "/workspace/Script/start.xml");
            svn("add --force " + root + "/workspace/Script");
            svn("commit -m first " + root + "/workspace");
            // From Release, the five ".." steps climb to x64, bin, Integra, Integra and workspace,
            // landing on workspace/Script/start.xml.
            new SerializableHashtable { { "ScriptEditor.scripts", @"..\..\..\..\..\Script\start.xml" }, { "Server.port", 50001 } }.write(bin + "/settings.xml");
            // The appended space leaves an uncommitted change, so the closing commit has something
            // to record and "closing" reaches the log.
            File.AppendAllText(root + "/workspace/Script/start.xml", " ");

            var start = new ProcessStartInfo("mono", AppDomain.CurrentDomain.BaseDirectory + "/Integra.exe")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = bin,
            };
            // MONO_IOMAP=all lets mono resolve the backslash path from settings.xml.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var integra = Process.Start(start))
            {
                var output = "";
                // Output lines arrive on another thread, so appends and the check for "Done" both
                // lock on start.
                integra.OutputDataReceived += (sender, e) => { lock (start) output += e.Data + "\n"; };
                integra.BeginOutputReadLine();
                // A window titled with start.xml shows the script has been opened.
                Integra.until(() => RunExternalProgram.run("xdotool", "search --name start.xml").Trim() != "", 60);
                Thread.Sleep(1000);
                integra.StandardInput.WriteLine("run");
                Integra.until(() => { lock (start) return output.Contains("Done"); });
                integra.StandardInput.WriteLine("good bye");
                Integra.until(() => RunExternalProgram.run("xdotool", "search --name \"The log message for SVN\"").Trim() != "");
                // xdotool search prints the window id, which windowfocus then uses.
                var dialog = RunExternalProgram.run("xdotool", "search --name \"The log message for SVN\"").Trim();
                RunExternalProgram.run("xdotool", "windowfocus --sync " + dialog + " type \"closing\"");
                RunExternalProgram.run("xdotool", "key Return");
                // WaitForExit takes milliseconds, so the process gets 30 seconds to close.
                Assert.True(integra.WaitForExit(30000));
            }
            Assert.Contains("closing", svn("log " + root + "/workspace/Script/start.xml"));
            Assert.True(File.Exists(bin + "/settings.xml"));
        }
    }
}
