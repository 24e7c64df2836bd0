/*
 * Tests the main window's own work, driven on the UI thread through Integra.menu clicks and the
 * selected tab's rich text box. The tests cover saving and reopening a script with its viewer and
 * input-device properties, which tab is selected after a close, running from the cursor or one
 * section, stopping and initializing, and moving and commenting sections.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // The main window's own work, driven through its menus.
    public class ScriptEditorTests
    {
        /// <summary>
        /// Returns the text of the selected tab, read on the UI thread.
        /// </summary>
        static string text() { return Integra.ui(() => ScriptEditor.I.getSelectedRTB().Text); }

        [Fact]
        public void AScriptIsSavedAndOpenedAgainWithItsProperties()
        {
            Integra.ui(() => Integra.menu("New").PerformClick());
            // The window title holds the new script's path.
            var path = Integra.ui(() => ScriptEditor.I.Text);
            Integra.ui(() =>
            {
                var rtb = ScriptEditor.I.getSelectedRTB();
                rtb.Text = "using Math;\na = 1;\n";
                // The viewer and input-device properties are saved with the script, and the reopen
                // below checks that they come back.
                rtb.viewersProperties["root;a;int"] = new SerializableHashtable { { "open", true }, { "Location", new Point(3, 4) } };
                rtb.inputDevicesProperties["n"] = new SerializableHashtable { { "Text", "5" } };
                Integra.menu("Save").PerformClick();
                Integra.menu("Close").PerformClick();
            });
            // The file is named from the title's file name under the Script folder, with
            // backslashes turned into slashes for this file system.
            Assert.True(File.Exists(Path.Combine(Integra.workspace, "Script", Path.GetFileName(path.Replace('\\', '/')))));
            Integra.ui(() => ScriptEditor.I.open(path));
            Assert.Equal(path, Integra.ui(() => ScriptEditor.I.Text));
            Assert.Equal("using Math;\na = 1;\n", text());
            var viewer = (SerializableHashtable)Integra.ui(() => ScriptEditor.I.getSelectedRTB().viewersProperties)["root;a;int"];
            // The Point keeps its value through save and reopen.
            Assert.Equal(new Point(3, 4), viewer["Location"]);
            Assert.Equal("5", ((SerializableHashtable)Integra.ui(() => ScriptEditor.I.getSelectedRTB().inputDevicesProperties)["n"])["Text"]);
        }

        [Fact]
        public void CloseSelectsANeighbourWhoseScriptIsSavedAndRun()
        {
            // Each tab's text is set to its own path, so the text shows which script is selected.
            var paths = new[] { "First", "Second", "Mv" }.Select(name => @"..\..\..\..\..\Script\" + name + ".xml").ToArray();
            Integra.ui(() => { foreach (var path in paths) { ScriptEditor.I.open(path); ScriptEditor.I.getSelectedRTB().Text = path; } });
            // This selects the middle tab, "Second".
            Integra.ui(() => ((TabControl)ScriptEditor.I.Controls[0]).SelectedIndex -= 1);
            Integra.ui(() => Integra.menu("Close").PerformClick());
            // Closing "Second" selects its left neighbour, "First".
            Assert.Equal(paths[0], Integra.ui(() => ScriptEditor.I.Text));
            Assert.Equal(paths[0], text());
            // Closing "Mv", the tab to the right of "First", leaves "First" selected.
            Integra.ui(() => { ((TabControl)ScriptEditor.I.Controls[0]).SelectedIndex += 1; ScriptEditor.I.getSelectedRTB().Focus(); Integra.menu("Close").PerformClick(); });
            Assert.Equal(paths[0], Integra.ui(() => ScriptEditor.I.Text));
            while (Integra.ui(() => ScriptEditor.I.getSelectedRTB() != null)) Integra.ui(() => { ScriptEditor.I.getSelectedRTB().Focus(); Integra.menu("Close").PerformClick(); });
            // With every tab closed, the title is empty.
            Assert.Equal("", Integra.ui(() => ScriptEditor.I.Text));
            // A new script leaves a tab open for the tests that follow.
            Integra.ui(() => Integra.menu("New").PerformClick());
        }

        [Fact]
        public void RunsFromTheCursorOrASectionAndStops()
        {
            // All three start at 0, so only the values the next runs change will differ.
            Integra.run("a = 0;\nb = 0;\nc = 0;\n");
            // From the second line only b = 2 runs before system.stop(), so a and c keep 0.
            var output = Integra.run("a = 1;\nb = 2;\nsystem.stop();\nc = 3;\n", "Run from the cursor", 1);
            Assert.Equal(new[] { 0, 2, 0 }, new[] { Integra.integer("a"), Integra.integer("b"), Integra.integer("c") });
            Assert.Contains("Stop...", output);
            output = Integra.run("%% one\na = 10;\n%% two\nb = 20;\n%% three\nc = 30;\n", "Run the section", 3);
            Assert.Equal(new[] { 0, 20, 0 }, new[] { Integra.integer("a"), Integra.integer("b"), Integra.integer("c") });
            Assert.Contains("Stopped at the stop point", output);
            Assert.Contains("Ln 2: ", Integra.run("a = 1;\nb = ;\n"));
            Assert.Contains("\"neverSet\" is unknown", Integra.run("a = neverSet;\n"));

            Integra.console.GetStringBuilder().Clear();
            // Run returns while this endless loop keeps running on the interpreter's thread.
            Integra.ui(() => { ScriptEditor.I.getSelectedRTB().Text = "while (0, 1) { a += 1; }\n"; Integra.menu("Run").PerformClick(); });
            Integra.until(() => InterpreterOnServer.I.bRun);
            // The pause lets the loop run a little before Stop is clicked.
            Thread.Sleep(200);
            Integra.ui(() => Integra.menu("Stop").PerformClick());
            // The run has ended by the time the Stop click returns.
            Assert.False(InterpreterOnServer.I.bRun);
            Assert.Contains("The user stopped.", Integra.console.ToString());
            Assert.True(Integra.integer("a") > 0);

            Integra.ui(() => Integra.menu("Initialize").PerformClick());
            Integra.run("e = system.exist(a);\n");
            // Initialize clears every value, so a no longer exists.
            Assert.Equal(0, Integra.integer("e"));
        }

        [Fact]
        public void SectionsMoveAndAreCommented()
        {
            const string script = "x = 0;\n%% one\na = 1;\n%% two\nb = 2;\n";
            // Puts the cursor at the start of the given zero-based line and clicks the menu item.
            void click(string item, int line)
            {
                Integra.ui(() =>
                {
                    var rtb = ScriptEditor.I.getSelectedRTB();
                    rtb.SelectionStart = rtb.GetFirstCharIndexFromLine(line);
                    Integra.menu(item).PerformClick();
                });
            }
            Integra.ui(() => ScriptEditor.I.getSelectedRTB().Text = script);
            click("Move the section up", 4);
            // Section "two" swaps with "one", and the text before the first marker stays in place.
            Assert.Equal("x = 0;\n%% two\nb = 2;\n%% one\na = 1;\n", text());
            Assert.Equal(2, Integra.ui(() => ScriptEditor.I.getSelectedRTB().GetLineFromCharIndex(ScriptEditor.I.getSelectedRTB().SelectionStart)));
            click("Move the section down", 2);
            Assert.Equal(script, text());
            click("Add comments to the section", 2);
            // Only the section's own lines get "//", and its "%%" line doesn't.
            Assert.Equal("x = 0;\n%% one\n//a = 1;\n%% two\nb = 2;\n", text());
            click("Remove comments from the section", 2);
            Assert.Equal(script, text());
            click("Add comments to the section", 5);
            // The last section runs to the end of the text.
            Assert.Equal("x = 0;\n%% one\na = 1;\n%% two\n//b = 2;\n", text());
        }
    }
}
