/*
 * Exposes a check box as an int 0 or 1. The state is kept as the string "1" or "0" in the property
 * Text. set copies it into output and sets flags[0], and update writes output to the int instance
 * on every call.
 */
using System.Windows.Forms;

namespace Ixveren
{
    class CheckBoxInput : InputDevice
    {
        private int output;
        public CheckBoxInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            set();
        }
        private void set()
        {
            // Any Text other than exactly "1", a missing one included, reads as 0.
            output = property.tryGetValue<string>("Text", "0") == "1" ? 1 : 0;
            flags[0] = 1;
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
            public GUI(SerializableHashtable property, CheckBoxInput parent)
                : base(property)
            {
                CheckBox checkBox = new CheckBox
                {
                    AutoSize = true,
                    Checked = property.tryGetValue<string>("Text", "0") == "1",
                    Name = "CheckBox",
                    Text = parent.key,
                };
                checkBox.CheckedChanged += delegate
                {
                    // The property is written first because set reads the new state back from it,
                    // not from the check box.
                    property["Text"] = checkBox.Checked ? "1" : "0";
                    parent.set();
                };
                Controls.Add(checkBox);
                ClientSize = checkBox.Size;
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            { }
        }
    }
}
