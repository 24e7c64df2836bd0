/*
 * A window with one text box edits a string input's "Text" property. Each edit is written to the
 * shared property table and passed on through the input's set(). A pending "modifyText:" command
 * replaces the box's text.
 */
using System.Windows.Forms;

namespace Ixveren
{
    class TextInput : StringInput
    {
        public TextInput(string key, SerializableHashtable property)
            : base(key, property)
        { }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        protected class GUI : Ixveren.GUI
        {
            TextInput parent;
            public GUI(SerializableHashtable property, TextInput _parent)
                : base(property)
            {
                parent = _parent;
                TextBox textBox = new TextBox
                {
                    Name = "TextBox",
                    Size = new System.Drawing.Size(120, 30),
                    Text = property.tryGetValue<string>("Text", ""),
                };
                // Text set by updateGUI also fires this handler, so a modifyText command reaches
                // the property and set() like a typed edit.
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
                // For example, "modifyText:again" puts "again" in the box. The command is then
                // emptied so that later updates do not apply it again.
                if (parent.commandToUpdateGUI.IndexOf(heading) == 0)
                {
                    Controls["TextBox"].Text = parent.commandToUpdateGUI.Substring(heading.Length);
                    parent.commandToUpdateGUI = "";
                }
            }
        }
    }
}
