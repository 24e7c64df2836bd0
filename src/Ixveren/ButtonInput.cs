/*
 * Turns clicks on a button window into a one-shot int. The click handler stores 1 in output and
 * sets flags[0]. update writes output into the int instance and resets it, so a click is seen by
 * the next update only.
 */
using System.Windows.Forms;

namespace Ixveren
{
    // 1 on the call after a click, else 0.
    class ButtonInput : InputDevice
    {
        private int output;
        public ButtonInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
        }
        protected override unsafe void update()
        {
            *((int*)instances[0].pointer) = output;
            // Because output is reset here, two clicks between updates still give a single 1.
            output = 0;
        }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        class GUI : Ixveren.GUI
        {
            public GUI(SerializableHashtable property, ButtonInput parent)
                : base(property)
            {
                // The caption falls back to the device key when the property has no Text.
                Button button = new Button
                {
                    Name = "Button",
                    Size = new System.Drawing.Size(120, 30),
                    Text = property.tryGetValue<string>("Text", parent.key),
                };
                button.Click += delegate
                {
                    parent.output = 1;
                    parent.flags[0] = 1;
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
