/*
 * Counts how often each C++ module under Cpp\modules is referenced and prints the counts, largest
 * first. Each module's key is its path below Cpp\modules, cut at "____", with backslashes turned
 * into dots. Script XML files add calls written as that dotted name followed by "(", including
 * names shortened by a matching "using" line. C++ sources and headers add occurrences of the
 * underscored name followed by "____". The last line printed is the number of modules whose total
 * is zero.
 */
namespace Ixveren
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    static class AnalyzeFrequencyOfUse
    {
        public static void analyze()
        {
            var expectedNames = new Dictionary<string, int>();
            foreach (var file in Directory.GetFiles(@"..\..\..\..\..\Cpp\modules", "*.cpp", SearchOption.AllDirectories))
            {
                // Example: "..\Cpp\modules\img\blur____int.cpp" splits into "..\..", "img\blur"
                // and "int.cpp"; element 1 becomes the key "img.blur".
                var name = file.Replace(@"\/", "/").Replace('/', '\\').Split(new string[] { @"\Cpp\modules\", "____" }, StringSplitOptions.None)[1].Replace('\\', '.');
                expectedNames[name] = -1;
            }
            foreach (var file in Directory.GetFiles(@"..\..\..\..\..\Script", "*.xml", SearchOption.AllDirectories))
            {
                var content = File.ReadAllText(file);
                // Only the text before the first "</KeyValuePair>" is searched. A file without
                // that tag makes Substring throw.
                var code = content.Substring(0, content.IndexOf("</KeyValuePair>"));
                var matches = Regex.Matches(code, @"^using (?<name>.*);", RegexOptions.Multiline);
                // The keys are copied with ToList because the loop writes into the same
                // dictionary.
                foreach (var expectedName in expectedNames.Keys.ToList())
                {
                    foreach (Match match in matches)
                    {
                        // This strips a "using" namespace plus its dot from the name, allowing
                        // whitespace around the dots. With "using img;", "img.blur" becomes "blur"
                        // and calls to "blur(" are counted.
                        var modifiedExpectedName = Regex.Replace(expectedName, ((match.Groups["name"].Value + ".").Replace(".", @"\s*\.\s*")), "");
                        if (modifiedExpectedName != expectedName)
                            expectedNames[expectedName] += Regex.Matches(code, modifiedExpectedName.Replace(".", @"\s*\.\s*") + @"\(").Count;
                    }
                    expectedNames[expectedName] += Regex.Matches(code, expectedName.Replace(".", @"\s*\.\s*") + @"\(").Count;
                }
            }
            foreach (var file in Directory.GetFiles(@"..\..\..\..\..\Cpp", "*.*", SearchOption.AllDirectories).Where(f => f.EndsWith(".cpp") || f.EndsWith(".h")))
            {
                var content = File.ReadAllText(file);
                foreach (var expectedName in expectedNames.Keys.ToList())
                {
                    expectedNames[expectedName] += Regex.Matches(content, expectedName.Replace('.', '_') + @"____").Count;
                }
            }
            foreach (var pair in expectedNames.OrderByDescending(f => f.Value))
            {
                Unmanaged.I.print(pair.Value + ": " + pair.Key + "\n");
            }
            Unmanaged.I.print("\n" + expectedNames.Count(f => f.Value == 0) + " files are not used\n\n");
        }
    }
}
