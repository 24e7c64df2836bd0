namespace Ixveren
{
    using System.Diagnostics;
    using System.IO;

    static class RunExternalProgram
    {
        // Runs a program and returns what it printed (its standard output, and its error output unless errors is false). A program
        // named by a Windows path that this machine lacks is found by its file name on the PATH; the arguments are a Windows
        // command line, whose backslashes Mono would take for escapes.
        public static string run(string program, string arguments, bool errors = true)
        {
            if (program.Contains("\\") && !File.Exists(program)) program = Path.GetFileName(program);
            using (var process = Process.Start(new ProcessStartInfo(program, arguments.Replace("\\", "\\\\"))
            {
                CreateNoWindow = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            }))
            {
                // Stderr is read asynchronously while stdout is read to its end, so a program
                // filling one pipe cannot stall while the other is waited on.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                // Called after stdout has reached its end, so it cannot wait on an undrained pipe.
                process.WaitForExit();
                return errors ? output + error.Result : output;
            }
        }
    }
}
