/*
 * Runs one script that creates every kind of ui.* input device, four times. The first run gets
 * values from the specification strings alone. A second unchanged run must report no changes. Then
 * the windows are opened and their controls edited on the UI thread. Last, system.modify* calls
 * change open windows, and an ID that is not a literal string is rejected.
 */
using System.Linq;
using System.Windows.Forms;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // Values that the user sets in input-device windows, read by ui.* calls with a flag for a change.
    public class InputDeviceTests
    {
        /// <summary>
        /// Each call gives a value and a change flag, and the track bar gives two pairs. Its fourth
        /// argument, spec = 20, lies above its range of 0 to 10.
        /// </summary>
        const string script = "i, ic = ui.integerInput(\"i\", \"Location = 10, 10; Size = 120, 30; Text = 5\");\n" +
            "d, dc = ui.doubleInput(\"d\", \"Text = 1.5\");\nt, tc = ui.textInput(\"t\", \"Text = hello\");\nf, fc = ui.filePathInput(\"f\", \"Text = /tmp/x\");\n" +
            "c, cc = ui.checkBoxInput(\"c\", \"Text = 1\");\no, oc = ui.comboBoxInput(\"o\", \"Text = red, green, blue\");\n" +
            "k, kc = ui.colorInput(\"k\", \"Text = 255\");\nb, bc = ui.buttonInput(\"b\", \"Text = Go\");\n" +
            "spec = 20;\nr, rc, rb, rbc = ui.trackBarInput(\"r\", 0, 10, spec, \"Text = 5\");\n";

        /// <summary>
        /// The window appears only after a run with "open" set, so this waits for it before taking
        /// the first control of type T. Both reads happen on the UI thread.
        /// </summary>
        static T control<T>(string device) where T : Control
        {
            Integra.until(() => Integra.ui(() => InputDevices.I.devices[device].gui != null));
            return Integra.ui(() => InputDevices.I.devices[device].gui.Controls.OfType<T>().First());
        }

        [Fact]
        public void EachDeviceGivesItsValueAndAChangedFlagOnce()
        {
            // Clearing the tab's device properties makes every device start from its specification
            // string, not from what an earlier test left.
            Integra.ui(() => InterpreterOnServer.I.initialize());
            var properties = Integra.ui(() => ScriptEditor.I.getSelectedRTB().inputDevicesProperties);
            properties.Clear();
            Assert.EndsWith("Done\n", Integra.run(script));
            // For example, i is 5 from "Text = 5", o is 0 for the first of "red, green, blue", b
            // is 0 because the button was never clicked, and every flag is 1 on a device's first
            // run.
            Assert.Equal(new[] { 5, 1, 1, 1, 1, 0, 1, 255, 1, 0, 1 }, new[] { "i", "ic", "dc", "tc", "c", "o", "oc", "k", "kc", "b", "bc" }.Select(Integra.integer));
            Assert.Equal(1.5, Integra.real("d"));
            Assert.Equal("hello", Integra.text("t"));
            Assert.Equal("/tmp/x", Integra.text("f"));
            // Nothing changed between the runs, so every change flag drops to 0.
            Integra.run(script);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0 }, new[] { "ic", "dc", "tc", "fc", "cc", "oc", "kc", "bc" }.Select(Integra.integer));

            // With "open" set, the next run creates each device's window.
            foreach (SerializableHashtable property in properties.Values) property["open"] = true;
            Integra.run(script);
            var integer = control<TextBox>("i");
            var real = control<TextBox>("d");
            var text = control<TextBox>("t");
            var check = control<CheckBox>("c");
            var combo = control<ComboBox>("o");
            var button = control<Button>("b");
            var track = control<TrackBar>("r");
            Integra.ui(() =>
            {
                integer.Text = "7";
                real.Text = "2.25";
                text.Text = "world";
                check.Checked = false;
                combo.SelectedIndex = 2;
                button.PerformClick();
            });
            Integra.run(script);
            // The check box was cleared, so c is 0 and cc is 1. Index 2 selects "blue", the button
            // counts one click, and the untouched color keeps kc at 0.
            Assert.Equal(new[] { 7, 1, 1, 1, 1, 0, 1, 2, 1, 1, 0 }, new[] { "i", "ic", "dc", "tc", "cc", "c", "oc", "o", "b", "bc", "kc" }.Select(Integra.integer));
            Assert.Equal(2.25, Integra.real("d"));
            Assert.Equal("world", Integra.text("t"));
            // A value beyond the track bar's range moves it to the end.
            Integra.until(() => Integra.ui(() => track.Value == 10));
            // The modify calls reach the open windows asynchronously, so the test polls for the
            // new text and selection.
            Integra.run(script + "system.modifyText(\"t\", \"again\");\nsystem.modifySelectedIndex(\"o\", \"1\");\n");
            Integra.until(() => Integra.ui(() => text.Text == "again" && combo.SelectedIndex == 1));
            // Selecting an index leaves the combo box's list of items unchanged.
            Assert.Equal("red, green, blue", ((SerializableHashtable)properties["o"])["Text"]);
            // "Location = 10, 10" from the specification is stored as a Point.
            Assert.Equal(new System.Drawing.Point(10, 10), ((SerializableHashtable)properties["i"])["Location"]);
            Assert.Contains("specify the ID of \"ui.integerInput\" by a string", Integra.run("x = \"i\";\nv = ui.integerInput(x, \"Text = 1\");\n"));
        }
    }
}
