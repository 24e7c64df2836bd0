/*
 * Tests C++ modules end to end. CppIO lexes a module's parameter list into input and output types
 * and names. Builder renames the source after its input types and compiles it on background
 * threads, and scripts then call the built library by namespace and name. The tests share files
 * under Integra.workspace and wait for GlobalVariablesOfBuilder.numberOfThreads to reach zero
 * before they check build results. The editing test briefly puts a wrapper directory first on PATH
 * and changes the include variable, and puts both back after the click that needs them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Antlr.Runtime;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // C++ modules: written in a CppEditor, renamed after their input types, built by cl.exe and link.exe, called by scripts.
    public class ModuleTests
    {
        /// <summary>
        /// Two parameters come before the "// outputs" marker and one after it. With x = 40 and a
        /// two-row m, the body gives y = 40 + 2 + 2 = 44. It includes "cycle.h", which the build
        /// test writes next to it.
        /// </summary>
        const string module = "#pragma once\n#include <vector>\n#include \"cycle.h\"\nusing namespace std;\n\nstatic void main(\n    // inputs\n    const int& x, vector<vector<double>>& m,\n    // outputs\n    int& y)\n{\n    y = x + 2 + (int)m.size();\n}\n";

        [Fact]
        public void CppIOListsTheInputsAndOutputs()
        {
            var io = new CppIO(new ANTLRStringStream(module));
            // Filling the token stream drives the lexer over the whole text, so the lists below
            // are read only after this call.
            new CommonTokenStream(io).Fill();
            // "const int&" is reported as "int", while the nested template type is kept whole.
            Assert.Equal(new[] { "int", "vector<vector<double>>" }, io.inputTypes);
            Assert.Equal(new[] { "x", "m" }, io.inputNames);
            Assert.Equal(new[] { "int" }, io.outputTypes);
            Assert.Equal(new[] { "y" }, io.outputNames);
            // A two-word type checks that "unsigned long" stays one entry rather than being split.
            io = new CppIO(new ANTLRStringStream(module.Replace("int& y)", "unsigned long& y)")));
            new CommonTokenStream(io).Fill();
            Assert.Equal(new[] { "unsigned long" }, io.outputTypes);
        }

        [Fact]
        public void AModuleIsRenamedBuiltAndCalled()
        {
            Directory.CreateDirectory(Integra.workspace + "/Cpp/modules/Math");
            // Headers that include each other.
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Math/cycle.h", "#pragma once\n#include \"loop.h\"\n");
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Math/loop.h", "#pragma once\n#include \"cycle.h\"\n");
            // The name ends in "____" with no types, so Builder has to rename it.
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Math/add2____.cpp", module);
            var builder = new Builder(@"..\..\..\..\..\Cpp\modules\Math\add2____.cpp", 0, true, true);
            // The input types are appended with punctuation turned into underscores, so "int" and
            // "vector<vector<double>>" become "int_vector_vector_double".
            Assert.Equal(@"..\..\..\..\..\Cpp\modules\Math\add2____int_vector_vector_double.cpp", builder.path);
            // The function inside is renamed too, prefixed with its folder "Math_" and named like
            // the new file.
            Assert.Contains("static void Math_add2____int_vector_vector_double(", File.ReadAllText(Integra.workspace + "/Cpp/modules/Math/add2____int_vector_vector_double.cpp"));
            // The old file is gone, so the rename moves the file rather than copying it.
            Assert.False(File.Exists(Integra.workspace + "/Cpp/modules/Math/add2____.cpp"));
            // The build runs on counted threads, and the DLL can only be checked once the count is
            // zero.
            Integra.until(() => GlobalVariablesOfBuilder.numberOfThreads == 0, 120);
            Assert.True(File.Exists(Integra.workspace + "/Cpp/modules/Math/add2____int_vector_vector_double.dll"));

            // Profile is clicked before the run and again after it, and the output is expected to
            // hold a line for Math.add2.
            Integra.ui(() => Integra.menu("Profile").PerformClick());
            var output = Integra.run("using Math;\nx = 40;\nm = {{1.5}, {2.5}};\ny = add2(x, m);\n");
            Integra.ui(() => Integra.menu("Profile").PerformClick());
            Assert.EndsWith("Done\n", output);
            Assert.Contains("Math.add2: ", output);
            Assert.Equal(44, Integra.integer("y"));
            // The pause puts time between the build above and the edit below.
            Thread.Sleep(1000);
            var file = Integra.workspace + "/Cpp/modules/Math/add2____int_vector_vector_double.cpp";
            File.WriteAllText(file, File.ReadAllText(file).Replace("x + 2", "x + 3"));
            // Calling by the full name after editing the source gives 45, so the call picks up the
            // changed code.
            Assert.EndsWith("Done\n", Integra.run("y = Math.add2(x, m);\n"));
            Assert.Equal(45, Integra.integer("y"));
        }

        [Fact]
        public void EditingOpensTheModuleOrItsTemplateAndShowsCompilerErrors()
        {
            Directory.CreateDirectory(Integra.workspace + "/Cpp/modules/Math");
            Integra.run("x = 1;\ny = Math.sub3(x);\n");
            Integra.ui(() =>
            {
                // Offset 16 is the "s" of "sub3" on the second line, because "x = 1;\n" takes 7
                // characters and "y = Math." takes 9.
                ScriptEditor.I.getSelectedRTB().SelectionStart = 16;
                Integra.menu("Edit the C++ code").PerformClick();
            });
            var editor = Integra.ui(() => ScriptEditor.I.cppEditors.Last());
            // No sub3 module exists yet, so the editor opens the untyped template path, whose text
            // holds the "// inputs" marker.
            Assert.Equal(@"..\..\..\..\..\Cpp\modules\Math\sub3____.cpp", editor.Text);
            var code = Integra.ui(() => editor.Controls.OfType<RichTextBox>().First());
            Assert.Contains("// inputs", Integra.ui(() => code.Text));
            // The formatter's warnings on its error output stay out of the file.
            var formatter = Path.Combine(Integra.workspace, "formatter");
            Directory.CreateDirectory(formatter);
            // This clang-format writes a warning to its error stream and then hands its arguments
            // to the real formatter.
            File.WriteAllText(formatter + "/clang-format", "#!/bin/sh\necho 'warning: a formatter note' >&2\nexec /usr/bin/clang-format \"$@\"\n");
            RunExternalProgram.run("chmod", "+x " + formatter + "/clang-format");
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", formatter + ":" + path);
            Integra.ui(() =>
            {
                code.Text = "#pragma once\nstatic void main(\n    // inputs\n    int& x,\n    // outputs\n    int& y)\n{\n    y = x - z;\n}\n";
                // After this menu item the editor's title carries the input type "int", so saving
                // renamed the file.
                editor.Menu.MenuItems[0].MenuItems[1].PerformClick();
            });
            // PATH is restored right after the click, within which the formatter has already run.
            Environment.SetEnvironmentVariable("PATH", path);
            Assert.Equal(@"..\..\..\..\..\Cpp\modules\Math\sub3____int.cpp", Integra.ui(() => editor.Text));
            Assert.DoesNotContain("warning", File.ReadAllText(Integra.workspace + "/Cpp/modules/Math/sub3____int.cpp"));
            var messages = Integra.ui(() => editor.Controls["messages"]);
            Integra.until(() => Integra.ui(() => messages.Text.Contains("8: error")), 120);
            Integra.until(() => GlobalVariablesOfBuilder.numberOfThreads == 0, 120);
            // bError is read only after the build threads are done.
            Assert.True(GlobalVariablesOfBuilder.bError);

            // Completion with the include directories in their usual form, "first;second".
            var include = Environment.GetEnvironmentVariable("include");
            // The include list uses ";" between directories.
            Environment.SetEnvironmentVariable("include", Integra.workspace + "/Cpp/modules;/usr/include");
            Integra.console.GetStringBuilder().Clear();
            // The console is cleared above so that the "COMPLETION:" text checked below can only
            // come from this menu item.
            Integra.ui(() => { code.SelectionStart = 0; editor.Menu.MenuItems[1].MenuItems[0].PerformClick(); });
            Environment.SetEnvironmentVariable("include", include);
            Assert.Contains("COMPLETION:", Integra.console.ToString());
            Integra.ui(() =>
            {
                ScriptEditor.I.getSelectedRTB().SelectionStart = 16;
                Integra.menu("Edit the C++ code").PerformClick();
            });
            // Asking to edit the same function again returns the editor that is already open
            // instead of opening a second one.
            Assert.Same(editor, Integra.ui(() => ScriptEditor.I.cppEditors.Last()));
            Integra.ui(() => editor.Close());
            // Closing the editor removes it from cppEditors.
            Assert.DoesNotContain(editor, Integra.ui(() => ScriptEditor.I.cppEditors));
        }
    }
}
