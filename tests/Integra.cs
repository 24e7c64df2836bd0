/*
 * Starts the editor once per test process and gives the tests helpers. They run code on its UI
 * thread, poll with a timeout, type and run scripts, and read root-scope variables through their
 * native pointers. The static field started is set by start() when the class is first used, and
 * ui() asserts it, so an editor that never showed fails every test that uses it. The assembly
 * attribute runs tests one at a time, because all of them share this editor, its console and its
 * workspace.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ixveren;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IntegraTests
{
    // The program as it runs: its main window on its own UI thread, its working directory 5 folders deep
    // in a fresh workspace (the layout its relative paths expect), the stand-ins of stubs/ on the PATH.
    static class Integra
    {
        public static readonly string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        /// <summary>
        /// A new GUID keeps each test process's workspace apart from those of earlier runs.
        /// </summary>
        public static readonly string workspace = Path.Combine(Path.GetTempPath(), "integra-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Receives everything the program writes to standard output. run() empties it before each
        /// run and returns it afterwards.
        /// </summary>
        public static readonly StringWriter console = new StringWriter();
        // The standard input, where the stand-in speech recognizer hears what is typed.
        public static StreamWriter microphone;
        static readonly bool started = start();

        static bool start()
        {
            // The bin folder lies five levels below the workspace, so a relative path such as
            // "..\..\..\..\..\Cpp\modules", taken from the working directory, climbs to
            // workspace/Cpp/modules.
            var bin = Path.Combine(workspace, "Integra/Integra/bin/x64/Release");
            foreach (var folder in new[] { bin, "Cpp/modules", "Cpp/unmanaged", "Script", "Library", "Export" }) Directory.CreateDirectory(Path.Combine(workspace, folder));
            Environment.CurrentDirectory = bin;
            // The stubs folder goes first on the PATH, so its programs are found before any others
            // with the same names.
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("ComSpec", "cmd.exe");
            Environment.SetEnvironmentVariable("include", ";" + workspace + "/Cpp/modules");
            Console.SetOut(console);
            // Standard input becomes an anonymous pipe. AutoFlush makes each line written to
            // microphone reach the reader at once.
            var pipe = new AnonymousPipeServerStream(PipeDirection.Out);
            Console.SetIn(new StreamReader(new AnonymousPipeClientStream(PipeDirection.In, pipe.ClientSafePipeHandle)));
            microphone = new StreamWriter(pipe) { AutoFlush = true };
            var shown = new ManualResetEvent(false);
            // Background lets the test process exit while the message loop still runs. STA is the
            // apartment that Windows Forms expects on its UI thread.
            var thread = new Thread(() =>
            {
                ScriptEditor.I.Shown += (sender, e) => shown.Set();
                Application.Run(ScriptEditor.I);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most 60 seconds for the main window to be shown. The result becomes
            // started.
            return shown.WaitOne(60000);
        }

        /// <summary>
        /// Control.Invoke runs the action on the UI thread and waits for it. An exception thrown
        /// there is rethrown to the test.
        /// </summary>
        public static void ui(Action action) { Assert.True(started); ScriptEditor.I.Invoke(action); }
        public static T ui<T>(Func<T> function) { Assert.True(started); return (T)ScriptEditor.I.Invoke(function); }

        public static void until(Func<bool> condition, int seconds = 30, [CallerLineNumber] int line = 0)
        {
            // Polls every 20 milliseconds. After the given seconds, 30 by default, the assertion
            // fails and names the caller's line.
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(20))
                Assert.True(DateTime.Now < end, "timed out at line " + line);
        }

        /// <summary>
        /// The search covers submenus too. Last() takes the last of several items with the same
        /// name.
        /// </summary>
        public static MenuItem menu(string name) { return ScriptEditor.I.Menu.MenuItems.Find(name, true).Last(); }

        // Types the script into the selected tab, clicks the menu item and waits for the run's end; returns what it printed.
        public static string run(string script, string item = "Run", int cursorLine = 0)
        {
            // Waiting for any earlier run to end first keeps that run's output out of the cleared
            // console.
            until(() => !InterpreterOnServer.I.bRun);
            console.GetStringBuilder().Clear();
            ui(() =>
            {
                var rtb = ScriptEditor.I.getSelectedRTB();
                rtb.Text = script;
                // Places the cursor at the start of cursorLine before the menu item is clicked.
                rtb.SelectionStart = rtb.GetFirstCharIndexFromLine(cursorLine);
                menu(item).PerformClick();
            });
            until(() => !InterpreterOnServer.I.bRun);
            return console.ToString();
        }

        /// <summary>
        /// Indexes the root scope by the parser's index for the name.
        /// </summary>
        public static Variable variable(string name) { return InterpreterOnServer.I.scopes["root"][InterpreterOnServer.I.parser.ID2index[name]]; }
        /// <summary>
        /// The variable's native pointer is read as an int. The next two helpers read a double and
        /// a native string.
        /// </summary>
        public static unsafe int integer(string name) { return *(int*)variable(name).pointer; }
        public static unsafe double real(string name) { return *(double*)variable(name).pointer; }
        public static unsafe string text(string name) { return Unmanaged.I.getString(variable(name).pointer); }
        /// <summary>
        /// Asks the native size__ function for the variable's type.
        /// </summary>
        public static unsafe int size(string name) { return Unmanaged.I.entry<Unmanaged.ip>("size__" + variable(name).type)(variable(name).pointer); }
    }
}
