// Stand-in for the Visual Basic runtime's Interaction.AppActivate (Microsoft.VisualBasic.dll, which Mono on Debian lacks):
// brings forward the windows of a process, through xdotool.
namespace Microsoft.VisualBasic
{
    public static class Interaction
    {
        public static void AppActivate(int ProcessId)
        {
            System.Diagnostics.Process.Start("xdotool", "search --pid " + ProcessId + " windowactivate");
        }
    }
}
