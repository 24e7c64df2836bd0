namespace Ixveren
{
    using System.Diagnostics;

    static class RunExternalProgram
    {
        // Runs a program and returns what it printed.
        public static string run(string program, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(program, arguments)
            {
                CreateNoWindow = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            }))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }
    }
}
