/*
 * Exposes the selection of a drop-down list as an int. The GUI keeps the selected index in the
 * property SelectedIndex, set copies it into output, and update writes output to the int instance.
 * updateGUI lets other code select an item by putting its index as text in commandToUpdateGUI.
 */
using System.Linq;
using System.Windows.Forms;

namespace Ixveren
{
    // Its property "Text" gives the items ("red, green, blue"); it returns the selected index.
    class ComboBoxInput : InputDevice
    {
        private int output;
        public ComboBoxInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            set();
        }
        private void set()
        {
            // This reads SelectedIndex, not Text, because Text holds the item list.
            output = property.tryGetValue("SelectedIndex", 0);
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
            ComboBoxInput parent;
            public GUI(SerializableHashtable property, ComboBoxInput _parent)
                : base(property)
            {
                parent = _parent;
                ComboBox comboBox = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Name = "ComboBox",
                    Size = new System.Drawing.Size(120, 30),
                };
                comboBox.Items.AddRange(property.tryGetValue<string>("Text", "").Split(',').Select(item => item.Trim()).ToArray());
                // The saved index is capped at the last item, so a shorter list still gets a valid
                // selection. An empty list gives -1, which means no selection.
                comboBox.SelectedIndex = System.Math.Min(property.tryGetValue("SelectedIndex", 0), comboBox.Items.Count - 1);
                comboBox.SelectedIndexChanged += delegate
                {
                    property["SelectedIndex"] = comboBox.SelectedIndex;
                    parent.set();
                };
                Controls.Add(comboBox);
                ClientSize = comboBox.Size;
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            {
                int index;
                // A command that is not an integer is left in place. A parsed index is applied and
                // then cleared, and when the index changes it raises SelectedIndexChanged, which
                // updates the property too.
                if (int.TryParse(parent.commandToUpdateGUI, out index))
                {
                    ((ComboBox)Controls["ComboBox"]).SelectedIndex = index;
                    parent.commandToUpdateGUI = "";
                }
            }
        }
    }
}
