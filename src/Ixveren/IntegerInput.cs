/*
 * Integer input device whose GUI is a text box between a minus button and a plus button. The text
 * is kept in the shared property table under "Text". Each edit re-parses the text into output and
 * raises the flag, and update copies output into the native int. Other code can replace the text
 * by putting "modifyText:" and the new text into commandToUpdateGUI; updateGUI applies it on the
 * next timer tick.
 */
using System.Windows.Forms;

namespace Ixveren
{
    class IntegerInput : InputDevice
    {
        private int output;
        public IntegerInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            set();
        }
        private void set()
        {
            int value;
            // Text that doesn't parse leaves output and the flag as they were, so the last valid
            // number stays in effect. For example, typing "12a" after "12" keeps 12.
            if (int.TryParse(property.tryGetValue<string>("Text", "0"), out value))
            {
                output = value;
                flags[0] = 1;
            }
        }
        protected override unsafe void update()
        {
            *((int*)instances[0].pointer) = output;
        }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        class GUI : Ixveren.GUI
        {
            IntegerInput parent;
            public GUI(SerializableHashtable property, IntegerInput _parent)
                : base(property)
            {
                parent = _parent;
                // The box starts at x 30, between the two 30-wide buttons, which gives a 120-wide
                // row.
                TextBox textBox = new TextBox
                {
                    Location = new System.Drawing.Point(30, 0),
                    Name = "TextBox",
                    Size = new System.Drawing.Size(60, 30),
                    Text = property.tryGetValue<string>("Text", "0"),
                };
                textBox.TextChanged += delegate
                {
                    // The property is written before set is called because set reads the new value
                    // from "Text".
                    property["Text"] = textBox.Text;
                    parent.set();
                };
                Controls.Add(textBox);

                Button minusButton = new Button
                {
                    Location = new System.Drawing.Point(0, 0),
                    Size = new System.Drawing.Size(30, textBox.Height),
                    Text = "-",
                };
                minusButton.Click += delegate
                {
                    int value;
                    // The buttons change only the text. The TextChanged handler then stores it and
                    // calls set, so nothing happens when the current text isn't a number.
                    if (int.TryParse(textBox.Text, out value))
                        textBox.Text = (value - 1).ToString();
                };
                Controls.Add(minusButton);

                Button plusButton = new Button
                {
                    Location = new System.Drawing.Point(90, 0),
                    Size = new System.Drawing.Size(30, textBox.Height),
                    Text = "+",
                };
                plusButton.Click += delegate
                {
                    int value;
                    if (int.TryParse(textBox.Text, out value))
                        textBox.Text = (value + 1).ToString();
                };
                Controls.Add(plusButton);

                ClientSize = new System.Drawing.Size(120, textBox.Height);
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            {
                string heading = "modifyText:";
                // An index of 0 means the command starts with the heading. For example,
                // "modifyText:42" puts "42" in the box, and the command is then cleared so it is
                // applied only once.
                if (parent.commandToUpdateGUI.IndexOf(heading) == 0)
                {
                    Controls["TextBox"].Text = parent.commandToUpdateGUI.Substring(heading.Length);
                    parent.commandToUpdateGUI = "";
                }
            }
        }
    }
}
