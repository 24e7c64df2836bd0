/*
 * Runs clang-format on a file and returns the formatted text, with the cursor offset that
 * clang-format reports.
 */
namespace Ixveren
{
    using System.IO;
    using System.Text.RegularExpressions;

    static class FormatSourceCode
    {
        // The file's text formatted by clang-format, the cursor kept at the same code.
        public static void format(string path, ref int cursorPos, out string updatedContent)
        {
            var result = RunExternalProgram.run("clang-format", "--style=Microsoft --cursor=" + cursorPos + " \"" + Path.GetFullPath(path) + "\"", false);
            // The output's first line is a header holding the new cursor. Without it, the file is
            // returned unchanged and cursorPos is kept.
            var header = Regex.Match(result, @"^\{ ""Cursor"": (?<cursor>\d+).*\}\r?\n");
            if (!header.Success)
            {
                updatedContent = File.ReadAllText(path);
                return;
            }
            cursorPos = int.Parse(header.Groups["cursor"].Value);
            updatedContent = result.Substring(header.Length);
        }
    }
}
