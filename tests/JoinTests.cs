using System.IO;
using System.Linq;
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
            File.WriteAllText(Integra.workspace + "/Cpp/modules/Geo/area____int.cpp", "#pragma once\nstatic void Geo_area____int(\n    // inputs\n    int &x,\n    // outputs\n    int &y)\n{\n    y = x * x;\n}\n");
            new SerializableHashtable { { "code", "b = Geo.area(2);\n" } }.write(Integra.workspace + "/Script/uses.xml");
            Assert.Contains("Done", Integra.run("a = Geo.area(3);\n"));
            Assert.Equal(9, Integra.integer("a"));
            Integra.ui(() =>
            {
                ScriptEditor.I.getSelectedRTB().SelectionStart = 8;
                Integra.menu("Rename").PerformClick();
                var rename = Application.OpenForms.OfType<Rename>().Single();
                rename.Controls.OfType<TextBox>().Single().Text = "Geo.surface";
                rename.Controls.OfType<Button>().First().PerformClick();
            });
            Assert.Equal("a = Geo.surface(3);\n", Integra.ui(() => ScriptEditor.I.getSelectedRTB().Text));
            Assert.Contains("Geo.surface(2)", File.ReadAllText(Integra.workspace + "/Script/uses.xml"));
            Assert.Contains("static void Geo_surface____int(", File.ReadAllText(Integra.workspace + "/Cpp/modules/Geo/surface____int.cpp"));
            Integra.until(() => GlobalVariablesOfBuilder.numberOfThreads == 0, 120);
            Assert.Contains("Done", Integra.run("a = Geo.surface(4);\n"));
            Assert.Equal(16, Integra.integer("a"));

            Integra.console.GetStringBuilder().Clear();
            Integra.ui(() => Integra.menu("Analyze the frequency of use").PerformClick());
            Assert.Contains("1: Geo.surface\n", Integra.console.ToString());
        }

        [Fact]
        public void ExportListsTheUnmanagedObjectsAndLibraries()
        {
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
            Integra.ui(() => exporter.Close());
        }
    }
}
