using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Ixveren
{
    static class IncludeDefinitions
    {
        // Brings into code the scripts that it includes (#include "file.xml", relative to the including script), each once,
        // before it; returns the (first line, last line) of each piece of the combined code -> its file, the script itself last.
        public static Dictionary<(int, int), string> include(ref string code, string path)
        {
            var pieces = new Dictionary<(int, int), string>();
            var lines = new List<string>();
            include(code, path, lines, pieces, new HashSet<string>());
            code = string.Join("\n", lines);
            return pieces;
        }

        static void include(string code, string path, List<string> lines, Dictionary<(int, int), string> pieces, HashSet<string> included)
        {
            // The file is marked before its includes are read, so circular includes end.
            included.Add(Path.GetFullPath(path));
            foreach (Match match in Regex.Matches(code, "^\\s*#include\\s+\"(?<file>[^\"]+)\"", RegexOptions.Multiline))
            {
                // Paths are relative to the directory of the including file.
                string file = Path.GetDirectoryName(path) + "\\" + match.Groups["file"].Value;
                if (!included.Contains(Path.GetFullPath(file)))
                { include((string)SerializableHashtable.read(file)["code"], file, lines, pieces, included); }
            }
            // Lines are zero-based and inclusive: a 2-line include before a 3-line script gives
            // (0,1) for the include and (2,4) for the script.
            int first = lines.Count;
            lines.AddRange(code.Split('\n'));
            pieces[(first, lines.Count - 1)] = path;
        }
    }
}
