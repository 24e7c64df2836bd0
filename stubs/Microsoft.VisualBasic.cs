// Stand-in for the Visual Basic runtime's Interaction.AppActivate (Microsoft.VisualBasic.dll, which Mono on Debian lacks):
// raises and focuses the window of a process, through xdotool. As Windows shows a console program's window, a process
// without a window of its own (the shell in a terminal) is shown by the nearest ancestor that has one (the terminal).
namespace Microsoft.VisualBasic
{
    public static class Interaction
    {
        public static void AppActivate(int ProcessId)
        {
            for (int pid = ProcessId; 1 < pid; pid = int.Parse(System.IO.File.ReadAllText("/proc/" + pid + "/stat").Split(')')[1].Split(' ')[2]))
            {
                var xdotool = System.Diagnostics.Process.Start("xdotool", "search --all --pid " + pid + " --name \"\" windowraise windowfocus");
                xdotool.WaitForExit();
                if (xdotool.ExitCode == 0) return;
            }
        }
    }
}
