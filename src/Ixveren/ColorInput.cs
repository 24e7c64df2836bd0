/*
 * Exposes a color chosen in a ColorDialog as an int. The property Text holds the color as a
 * decimal string, set parses it into output, and update writes output to the int instance on every
 * call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixveren
{
    // The chosen color as an int 0xRRGGBB.
    class ColorInput : InputDevice
    {
        private int output;
        public ColorInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            set();
        }
        private void set()
        {
            // Text that does not parse makes TryParse leave output at 0, and flags[0] is not set.
            if (int.TryParse(property.tryGetValue<string>("Text", "0"), out output))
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
            public GUI(SerializableHashtable property, ColorInput parent)
                : base(property)
            {
                Button button = new Button
                {
                    BackColor = Color.FromArgb(255, Color.FromArgb(parent.output)),
                    Name = "Button",
                    Size = new Size(120, 30),
                };
                button.Click += delegate
                {
                    ColorDialog dialog = new ColorDialog { Color = button.BackColor };
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        button.BackColor = dialog.Color;
                        // Masking with 0xffffff drops the alpha byte, so opaque red, ARGB
                        // 0xFFFF0000, is stored as "16711680".
                        property["Text"] = (dialog.Color.ToArgb() & 0xffffff).ToString();
                        parent.set();
                    }
                };
                Controls.Add(button);
                ClientSize = button.Size;
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            { }
        }
    }
}
