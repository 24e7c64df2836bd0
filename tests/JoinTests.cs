/*
 * Exercises the editor's tools end to end in the shared workspace. Renaming a module function must
 * rewrite the open script, a saved script and the module's file and function name, and the rebuilt
 * module must still run. Export must list the native objects and libraries in the workspace and
 * apply the checks a project file gives. It must also build a program that, started under mono,
 * runs the saved script and prints its module's output.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // The tools that the editor opens: Rename, Export and the analysis of the frequency of use.
    public class JoinTests
    {
        [Fact]
        public void RenameChangesTheFunctionInScriptsAndModules()
        {
            Directory.CreateDirectory(Integra.workspace + "/Cpp/modules/Geo");
            // The module computes y = x * x, so Geo.area(3) gives 9.
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Geo/area____int.cpp", "#pragma once\nstatic void Geo_area____int(\n    // inputs\n    int &x,\n    // outputs\n    int &y)\n{\n    int Geo_areas = x * x;\n    y = Geo_areas;\n}\n");
            // The saved script also calls Math.Geo.area, a different qualified name that the
            // rename must leave alone.
            new SerializableHashtable { { "code", "b = Geo.area(2);\nc = Math.Geo.area(2);\n" } }.write(Integra.workspace + "/Script/uses.xml");
            Assert.Contains("Done", Integra.run("a = Geo.area(3);\n"));
            Assert.Equal(9, Integra.integer("a"));
            Integra.ui(() =>
            {
                // Index 8 in "a = Geo.area(3);" is the first letter of "area", so the cursor lies
                // inside the call to rename.
                ScriptEditor.I.getSelectedRTB().SelectionStart = 8;
                Integra.menu("Rename").PerformClick();
                var rename = Application.OpenForms.OfType<Rename>().Single();
                rename.Controls.OfType<TextBox>().Single().Text = "Geo.surface";
                rename.Controls.OfType<Button>().First().PerformClick();
            });
            Assert.Equal("a = Geo.surface(3);\n", Integra.ui(() => ScriptEditor.I.getSelectedRTB().Text));
            Assert.Contains("b = Geo.surface(2);\nc = Math.Geo.area(2);", File.ReadAllText(Integra.workspace + "/Script/uses.xml"));
            Assert.Contains("static void Geo_surface____int(", File.ReadAllText(Integra.workspace + "/Cpp/modules/Geo/surface____int.cpp"));
            // The local Geo_areas keeps its name, so only the whole function name is replaced in
            // the source.
            Assert.Contains("y = Geo_areas;", File.ReadAllText(Integra.workspace + "/Cpp/modules/Geo/surface____int.cpp"));
            // The renamed module is rebuilt in the background. The test waits up to 120 seconds
            // for the builder threads before running it.
            Integra.until(() => GlobalVariablesOfBuilder.numberOfThreads == 0, 120);
            Assert.Contains("Done", Integra.run("a = Geo.surface(4);\n"));
            // The rebuilt module still squares: 4 * 4 = 16.
            Assert.Equal(16, Integra.integer("a"));

            // The console is emptied first, so only the analysis's own output is checked.
            Integra.console.GetStringBuilder().Clear();
            Integra.ui(() => Integra.menu("Analyze the frequency of use").PerformClick());
            Assert.Contains("1: Geo.surface\n", Integra.console.ToString());
        }

        [Fact]
        public void ExportListsTheUnmanagedObjectsAndLibraries()
        {
            // Empty files are enough, because only their names are listed. An object file is shown
            // without its extension, as "camera".
            File.WriteAllText(Integra.workspace + "/Cpp/unmanaged/camera.obj", "");
            Directory.CreateDirectory(Integra.workspace + "/Library/vendor");
            File.WriteAllText(Integra.workspace + "/Library/vendor/codec.dll", "");
            var exporter = Integra.ui(() =>
            {
                Integra.menu("Export").PerformClick();
                return Application.OpenForms.OfType<Exporter>().Single();
            });
            Assert.Equal(new[] { "camera" }, Integra.ui(() => exporter.Controls["Unmanaged objs"].Controls.Cast<Control>().Select(c => c.Text).ToArray()));
            Assert.Contains("codec.dll", Integra.ui(() => exporter.Controls["DLLs under \"Library\""].Controls[0].Text));
            // A project file opened after another: only its own objects and libraries stay checked.
            var open = typeof(Exporter).GetMethod("open", BindingFlags.Instance | BindingFlags.NonPublic);
            // A project lists its items between slashes. The first project checks camera and
            // vendor\codec.dll. In the second, "/" contains no "camera", so the Replace leaves "/"
            // and the list is empty.
            foreach (var project in new[] { "/camera/", "/" })
                Integra.ui(() => open.Invoke(exporter, new object[] { new SerializableHashtable { { "Unmanaged objs", project }, { "DLLs under \"Library\"", project.Replace("camera", @"vendor\codec.dll") } } }));
            // After the second project, both boxes must be unchecked.
            Assert.False(Integra.ui(() => ((CheckBox)exporter.Controls["Unmanaged objs"].Controls[0]).Checked || ((CheckBox)exporter.Controls["DLLs under \"Library\""].Controls[0]).Checked));
            Integra.ui(() => exporter.Close());
        }

        [Fact]
        public void ExportBuildsAProgramThatRunsTheScriptWithItsModule()
        {
            // The exported program is built from the project beside the workspace's own folders, as in the repository.
            var repository = Path.GetDirectoryName(Integra.stubs);
            // Links the repository's sources into the workspace. ln -sfn replaces a link that an
            // earlier run left.
            foreach (var part in new[] { "src", "stubs", "Integra/Unmanaged" })
                RunExternalProgram.run("ln", "-sfn " + repository + "/" + part + " " + Integra.workspace + "/" + part);
            foreach (var file in new[] { "Ixveren.csproj", "ScriptEditor.cs", "embeddedScript.xml" })
                File.Copy(repository + "/Integra/Integra/" + file, Integra.workspace + "/Integra/Integra/" + file, true);
            Directory.CreateDirectory(Integra.workspace + "/Cpp/modules/Calc");
            // The module prints its result and flushes, so the text reaches the exported program's
            // redirected output before it exits.
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Calc/triple____int.cpp", "#pragma once\n#include <cstdio>\nstatic void Calc_triple____int(\n    // inputs\n    const int& x,\n    // outputs\n    int& y)\n{\n    y = 3 * x;\n    printf(\"triple: %d\\n\", y);\n    fflush(stdout);\n}\n");
            Integra.ui(() =>
            {
                // From the working directory, this path leads to workspace/Script/tripled.xml.
                // Saving it gives the export a script named tripled.
                ScriptEditor.I.open(@"..\..\..\..\..\Script\tripled.xml");
                ScriptEditor.I.getSelectedRTB().Text = "y = Calc.triple(2);\n";
                Integra.menu("Save").PerformClick();
            });
            // Running the script first checks that the module builds and gives Done before the
            // export.
            Assert.EndsWith("Done\n", Integra.run("y = Calc.triple(2);\n"));
            var exporter = Integra.ui(() =>
            {
                Integra.menu("Export").PerformClick();
                return Application.OpenForms.OfType<Exporter>().Single();
            });
            Integra.ui(() =>
            {
                // The build command writes built.txt into $outputDir$, so the file's existence
                // shows that the command ran in the export folder.
                exporter.Controls.OfType<TextBox>().Single(t => t.Multiline).Text = "echo built > $outputDir$/built.txt";
                exporter.Controls.OfType<Button>().Single(b => b.Text == "Export").PerformClick();
            });
            var folder = Integra.workspace + "/Export/tripled";
            Assert.True(File.Exists(folder + "/built.txt"));
            // After the export, the copied embeddedScript.xml must hold exactly this text.
            Assert.Equal("This is an embedded resource used in the exported executable.", File.ReadAllText(Integra.workspace + "/Integra/Integra/embeddedScript.xml"));
            // Port 50000 is this editor's: the exported program's server takes another, from the settings beside it.
            new SerializableHashtable { { "Server.port", 50001 } }.write(folder + "/settings.xml");
            // The working directory is the export folder, so the program finds the settings.xml
            // written beside it.
            using (var exported = Process.Start(new ProcessStartInfo("mono", folder + "/tripled.exe") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder }))
            {
                Assert.True(exported.WaitForExit(60000));
                var output = exported.StandardOutput.ReadToEnd();
                // Calc.triple(2) gives 3 * 2 = 6.
                Assert.Contains("triple: 6", output);
                Assert.Contains("Done", output);
            }
        }
    }
}
