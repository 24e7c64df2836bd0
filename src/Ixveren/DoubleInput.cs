/*
 * Exposes the text of a text box as a double. Each edit stores the text in the property Text, and
 * set parses it into output. update writes output to the double instance. updateGUI replaces the
 * text when commandToUpdateGUI starts with "modifyText:".
 */
using System.Globalization;
using System.Windows.Forms;

namespace Ixveren
{
    class DoubleInput : InputDevice
    {
        private double output;
        public DoubleInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("double");
            set();
        }
        private void set()
        {
            double value;
            // Parsing uses the invariant culture, so the decimal point is always '.'. Text that
            // does not parse, such as "1e" while typing, keeps the last good value and leaves
            // flags[0] unset.
            if (double.TryParse(property.tryGetValue<string>("Text", "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                output = value;
                flags[0] = 1;
            }
        }
        protected override unsafe void update()
        {
            *((double*)instances[0].pointer) = output;
        }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        class GUI : Ixveren.GUI
        {
            DoubleInput parent;
            public GUI(SerializableHashtable property, DoubleInput _parent)
                : base(property)
            {
                parent = _parent;
                TextBox textBox = new TextBox
                {
                    Name = "TextBox",
                    Size = new System.Drawing.Size(120, 30),
                    Text = property.tryGetValue<string>("Text", "0"),
                };
                textBox.TextChanged += delegate
                {
                    property["Text"] = textBox.Text;
                    parent.set();
                };
                Controls.Add(textBox);
                ClientSize = textBox.Size;
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            {
                string heading = "modifyText:";
                // IndexOf returning 0 means the command begins with the heading: "modifyText:2.5"
                // puts "2.5" in the box, and TextChanged then carries it to the property and
                // output.
                if (parent.commandToUpdateGUI.IndexOf(heading) == 0)
                {
                    Controls["TextBox"].Text = parent.commandToUpdateGUI.Substring(heading.Length);
                    parent.commandToUpdateGUI = "";
                }
            }
        }
    }
}
