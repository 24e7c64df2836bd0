/*
 * Formats one C++ file and, for .cpp files, compiles it into a DLL on a background thread. For
 * files under Cpp\modules, the constructor first renames the file and its entry function to follow
 * the input types that CppIO reads. The build thread unloads any loaded copy of the DLL. For
 * module files it compiles a temporary ".t.cpp" with exported wrappers from produceAdditionalCode,
 * then runs cl.exe and link.exe. GlobalVariablesOfBuilder holds the state that all build threads
 * share: the running count, parsed diagnostics and an error flag.
 */
namespace Ixveren
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;

    static class GlobalVariablesOfBuilder
    {
        /// <summary>
        /// Incremented in the constructor before a build thread starts and decremented as the last
        /// step of build.
        /// </summary>
        public static int numberOfThreads = 0;
        public static Mutex objMutex = new Mutex();
        /// <summary>
        /// One MatchCollection per compile, with groups "path", "line" and "message". Writes are
        /// serialized by objMutex.
        /// </summary>
        public static List<MatchCollection> messages = new List<MatchCollection>();
        /// <summary>
        /// Set when a build ends without a DLL. Nothing here resets it.
        /// </summary>
        public static bool bError = false;
    }

    class Builder
    {
        public string path;
        public int cursorPos;
        public bool bSSE;
        public bool bWarning;

        public Builder(string __path, int __cursorPos, bool __bSSE, bool __bWarning)
        {
            // ".t.cpp" is six characters, so this tests the suffix of the temporary files that
            // build generates. For those, the constructor returns with every field left at its
            // default.
            if (__path.LastIndexOf(".t.cpp") == __path.Length - 6)
            {
                return;
            }
            this.path = __path;
            this.cursorPos = __cursorPos;
            this.bSSE = __bSSE;
            this.bWarning = __bWarning;
            var content = File.ReadAllText(path);
            if (path.EndsWith(".cpp") && 0 <= path.IndexOf(@"\Cpp\modules\"))
            {
                var analyzer = new CppIO(new Antlr.Runtime.ANTLRStringStream(content));
                new Antlr.Runtime.CommonTokenStream(analyzer).Fill();
                // Example: "...\img\blur____old.cpp" with input types int and float becomes
                // "...\img\blur____int_float.cpp". The characters <, comma and space become
                // underscores, and > is dropped.
                var new_path = path.Substring(0, path.LastIndexOf("____")) + "____" + string.Join("_", analyzer.inputTypes).Replace("<", "_").Replace(",", "_").Replace(">", "").Replace(" ", "_") + ".cpp";
                // Each "void name( // inputs" header is renamed to the path below Cpp\modules with
                // backslashes as underscores, for example "img_blur____int_float".
                var newcontent = new Regex(@"void\s+\w+\(\s*// inputs").Replace(content, "void " + new_path.Split(new string[] { @"\Cpp\modules\", ".cpp" }, StringSplitOptions.None)[1].Replace('\\', '_') + "(\n    // inputs");
                // The old file is deleted and the new one written only when the header text
                // changed, so an unchanged module keeps its path.
                if (content != newcontent)
                {
                    File.Delete(path);
                    path = new_path;
                    content = newcontent;
                    File.WriteAllText(path, content);
                }
            }
            string updatedContent;
            // cursorPos is passed by ref so it follows the reformatting; CppEditor reads it back
            // to restore the caret.
            FormatSourceCode.format(path, ref cursorPos, out updatedContent);
            if (content != updatedContent)
            {
                File.WriteAllText(this.path, updatedContent);
            }
            if (path.EndsWith(".cpp"))
            {
                // Waits until fewer builds than processor cores are running before starting
                // another.
                while (Environment.ProcessorCount <= GlobalVariablesOfBuilder.numberOfThreads)
                {
                    Thread.Sleep(1);
                }
                Interlocked.Add(ref GlobalVariablesOfBuilder.numberOfThreads, 1);
                new Thread(build).Start();
            }
        }

        /// <summary>
        /// Example: inputs int and float with output double give f_entry(void** p) calling
        /// f(*(int*)p[0],*(float*)p[1],*(double*)p[2]). They also give f_types "int/float//double",
        /// which f_getTypes returns by pointer.
        /// </summary>
        public static string produceAdditionalCode(string input)
        {
            string functionName = Regex.Match(input, @"void\s+(?'name'\w+)\(\s*// inputs").Groups["name"].Value;
            var analyzer = new CppIO(new Antlr.Runtime.ANTLRStringStream(input));
            new Antlr.Runtime.CommonTokenStream(analyzer).Fill();
            var functionBody = @"extern ""C"" __declspec(dllexport) void " + functionName + @"_entry(void** p){" + functionName + @"(" + string.Join(",", analyzer.inputTypes.Concat(analyzer.outputTypes).Select((x, y) => @"*(" + x + @"*)p[" + y + "]")) + ");}";
            functionBody = functionBody + @"char " + functionName + @"_types[]=""" + string.Join("/", analyzer.inputTypes) + @"//" + string.Join("/", analyzer.outputTypes) + @""";extern ""C"" __declspec(dllexport) void " + functionName + @"_getTypes(char** p){*p=" + functionName + @"_types;}";
            return functionBody;
        }

        void build()
        {
            InterpreterOnServer.I.stop();
            var dll_path = Path.ChangeExtension(this.path, ".dll");
            // FreeLibrary is called until it returns false, which releases every load count so the
            // DLL file can be deleted and rebuilt.
            foreach (ProcessModule pm in Process.GetCurrentProcess().Modules)
            {
                if (dll_path == pm.FileName)
                {
                    while (Unmanaged.FreeLibrary(pm.BaseAddress)) ;
                    break;
                }
            }
            var compilePath = this.path;
            if (0 <= this.path.IndexOf(@"\Cpp\modules\"))
            {
                // ChangeExtension adds the dot, giving "blur____int.t.cpp". If that file already
                // exists, compilePath becomes empty, compiling is skipped and only the thread
                // count is decremented.
                compilePath = Path.ChangeExtension(this.path, @"t.cpp");
                if (File.Exists(compilePath))
                {
                    compilePath = "";
                }
                else
                {
                    var content = File.ReadAllText(this.path);
                    File.WriteAllText(compilePath, content + Builder.produceAdditionalCode(content));
                }
            }
            if (compilePath != "")
            {
                // Output files are named after the source file, not the temporary .t.cpp, so they
                // match the path that build unloaded.
                var strNoExtension = this.path.Replace(".cpp", "");
                File.Delete(strNoExtension + ".dll");
                File.Delete(strNoExtension + ".obj");
                // The value 0 to 4 from detectInstructionSupport indexes the /arch flag below.
                // When SSE is off, index 0 adds no flag.
                var SSE = this.bSSE ? Unmanaged.I.entry<Unmanaged.i>("detectInstructionSupport").Invoke() : 0;
                var result = RunExternalProgram.run("cl.exe",
                        "\"" + compilePath + "\"" +
                        " /DFILENAME=" + Path.GetFileName(strNoExtension) +
                        @" /Ox /EHsc /GL" +
                      @" /Fo""" + strNoExtension + ".obj\"" +
                        " /openmp /MD /c /W4 /wd4505 " + new string[] { "", @"/arch:SSE", @"/arch:SSE2", @"/arch:AVX", @"/arch:AVX2" }[SSE]);
                Unmanaged.I.print(result + "\n");
                GlobalVariablesOfBuilder.objMutex.WaitOne();
                if (bWarning)
                {
                    // Lines look like "path(line): error Cxxxx: text". Warnings are kept only when
                    // bWarning is set.
                    GlobalVariablesOfBuilder.messages.Add(Regex.Matches(result, @"^(?<path>.*)\((?<line>.*)\): (?<message>((fatal )?error|warning) .*)", RegexOptions.Multiline));
                }
                else
                {
                    GlobalVariablesOfBuilder.messages.Add(Regex.Matches(result, @"^(?<path>.*)\((?<line>.*)\): (?<message>(fatal )?error .*)", RegexOptions.Multiline));
                }
                GlobalVariablesOfBuilder.objMutex.ReleaseMutex();
                // link.exe runs only if cl.exe produced an object file. The .exp and .lib files
                // that /DLL creates are removed afterwards.
                if (File.Exists(strNoExtension + ".obj"))
                {
                    Unmanaged.I.print(RunExternalProgram.run("link.exe", "\"" + strNoExtension + ".obj\" /DLL /LTCG /MACHINE:X64 /NOLOGO /OPT:REF /OPT:ICF /OUT:\"" + strNoExtension + ".dll\"") + "\n\n");
                    File.Delete(strNoExtension + ".exp");
                    File.Delete(strNoExtension + ".lib");
                }
                if (!File.Exists(strNoExtension + ".dll"))
                {
                    GlobalVariablesOfBuilder.bError = true;
                }
                if (0 <= path.IndexOf(@"\Cpp\modules\"))
                {
                    File.Delete(compilePath);
                }
            }
            Interlocked.Add(ref GlobalVariablesOfBuilder.numberOfThreads, -1);
        }
    }
}
