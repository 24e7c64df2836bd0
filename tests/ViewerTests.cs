/*
 * Runs scripts inside a running Integra and waits, through Integra.until and Integra.ui, for
 * viewer windows in Viewers.I.viewers, keyed as scope;name;type. Entries marked open in the
 * selected editor's viewersProperties make a run open viewers, and the viewer class depends on the
 * variable's type. Further cases cover system.view toggling a viewer, a run in "View" mode
 * reopening it at its saved location, and InterpreterOnServer.I.initialize emptying the viewers
 * while their properties remain.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // Variables shown live in viewer windows, opened by their properties, the View menu and system.view.
    public class ViewerTests
    {
        /// <summary>
        /// Polls until a viewer with this key exists, then returns it.
        /// </summary>
        static Viewer viewer(string key)
        {
            Integra.until(() => Integra.ui(() => Viewers.I.viewers.ContainsKey(key)));
            return Integra.ui(() => Viewers.I.viewers[key]);
        }

        [Fact]
        public void TheViewerIsChosenByTheType()
        {
            // Keys use the same scope;name;type form as Viewers.I.viewers.
            var properties = Integra.ui(() => ScriptEditor.I.getSelectedRTB().viewersProperties);
            foreach (var key in new[] { "root;n;int", "root;d;double", "root;s;string", "root;m;vector_vector_int", "root;p;ProgressBar" })
                properties[key] = new SerializableHashtable { { "open", true } };
            Assert.EndsWith("Done\n", Integra.run("n = 5;\nd = 2.5;\ns = \"hello\";\nm = {{0, 1}, {2, 3}};\np = 0;\n"));
            // The slot for p in the root scope is swapped for a ProgressBar instance whose value
            // is the double at its pointer.
            var progress = Interpreter.createInstance("ProgressBar");
            unsafe
            {
                *(double*)progress.pointer = 0.25;
                InterpreterOnServer.I.scopes["root"][InterpreterOnServer.I.parser.ID2index["p"]] = progress;
            }
            Viewer number = viewer("root;n;int"), real = viewer("root;d;double"), text = viewer("root;s;string"), progressBar = viewer("root;p;ProgressBar");
            Assert.IsType<NumberViewer>(number);
            Integra.until(() => Integra.ui(() => number.Controls["Label"].Text == "5" && real.Controls["Label"].Text == "2.5" && text.Controls[0].Text == "hello"));
            // The bar scales a value of 1 to 10000, so 0.25 shows as 2500.
            Integra.until(() => Integra.ui(() => ((ProgressBar)progressBar.Controls["ProgressBar"]).Value == 2500));
            // A value a little beyond 1 fills the bar.
            unsafe { *(double*)progress.pointer = 1.25; }
            // The updated flag lets the viewer notice the new value, which here shows as a full
            // bar at 10000.
            progress.updated = true;
            Integra.until(() => Integra.ui(() => ((ProgressBar)progressBar.Controls["ProgressBar"]).Value == 10000));
            var matrix = (MatrixViewer2)viewer("root;m;vector_vector_int");
            Integra.until(() => Integra.ui(() => matrix.image.picture.Image != null && matrix.image.picture.Image.Size == new Size(2, 2)));
            // With m = {{0, 1}, {2, 3}}, pixel (1, 1) is row 1, column 1, so its red value is 3.
            Assert.Equal(3, Integra.ui(() => ((Bitmap)matrix.image.picture.Image).GetPixel(1, 1).R));
            Integra.ui(() => matrix.Menu.MenuItems["Image"].MenuItems["Multiply 255"].PerformClick());
            // Pixel (1, 0) is row 0, column 1, value 1, and after Multiply 255 its red is 255.
            Integra.until(() => Integra.ui(() => ((Bitmap)matrix.image.picture.Image).GetPixel(1, 0).R == 255));
            Integra.ui(() => matrix.Menu.MenuItems["View"].MenuItems["Grid"].PerformClick());
            // The grid's row 1, cell 0 holds m's element 2 as text.
            Integra.until(() => Integra.ui(() => matrix.Controls.OfType<DataGridView>().First().Rows[1].Cells[0].Value as string == "2"));
            Integra.ui(() => InterpreterOnServer.I.initialize());
            Assert.Empty(Integra.ui(() => Viewers.I.viewers));
            // Initializing closes every viewer but keeps its open property.
            Assert.True((bool)((SerializableHashtable)properties["root;n;int"])["open"]);
        }

        [Fact]
        public void AViewerFollowsTheRunAndSystemViewTogglesIt()
        {
            Integra.ui(() => ScriptEditor.I.getSelectedRTB().viewersProperties.Clear());
            // v is 1 because system.view has made a visible.
            Assert.EndsWith("Done\n", Integra.run("a = 0;\nsystem.view(a);\nwhile (10, a < 30) { a += 1; }\nv = system.isVisible(a);\n"));
            Assert.Equal(1, Integra.integer("v"));
            var a = viewer("root;a;int");
            Integra.until(() => Integra.ui(() => a.Controls["Label"].Text == "30"));
            // The moved location is checked after the viewer is closed and reopened.
            Integra.ui(() => a.Location = new Point(40, 50));
            // A second system.view on a closes its viewer.
            Integra.run("system.view(a);\n");
            Integra.until(() => Integra.ui(() => !Viewers.I.viewers.ContainsKey("root;a;int")));
            Integra.run("a = 1;\n");
            // The run in "View" mode reopens a.
            Integra.run("a = 1;\n", "View");
            a = viewer("root;a;int");
            Assert.Equal(new Point(40, 50), Integra.ui(() => a.Location));
            // After initialize empties the viewers, a plain run brings a's viewer back showing the
            // new value 2.
            Integra.ui(() => InterpreterOnServer.I.initialize());
            Integra.run("a = 2;\n");
            a = viewer("root;a;int");
            Integra.until(() => Integra.ui(() => a.Controls["Label"].Text == "2"));
        }

        [Fact]
        public void ARunThatViewsTwoVariablesEnds()
        {
            Integra.ui(() => { InterpreterOnServer.I.initialize(); ScriptEditor.I.getSelectedRTB().viewersProperties.Clear(); });
            // Both views in one run, and the run still reaches Done.
            Assert.EndsWith("Done\n", Integra.run("a = 1;\nsystem.view(a);\nb = 2;\nsystem.view(b);\n"));
            Viewer a = viewer("root;a;int"), b = viewer("root;b;int");
            Integra.until(() => Integra.ui(() => a.Controls["Label"].Text == "1" && b.Controls["Label"].Text == "2"));
        }
    }
}
