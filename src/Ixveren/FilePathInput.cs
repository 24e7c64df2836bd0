/*
 * A TextInput whose window gets a "..." button that fills the text box from an OpenFileDialog.
 */
using System.Windows.Forms;

namespace Ixveren
{
    class FilePathInput : TextInput
    {
        public FilePathInput(string key, SerializableHashtable property)
            : base(key, property)
        { }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            // The button sits to the right of the text box found by name and has the same height;
            // the client area widens to the button's right edge.
            Control textBox = gui.Controls["TextBox"];
            Button button = new Button
            {
                Location = new System.Drawing.Point(textBox.Width, 0),
                Size = new System.Drawing.Size(30, textBox.Height),
                Text = "...",
            };
            button.Click += delegate
            {
                // The dialog starts at the path already typed.
                using (OpenFileDialog dialog = new OpenFileDialog { FileName = textBox.Text })
                    if (dialog.ShowDialog() == DialogResult.OK)
                        textBox.Text = dialog.FileName;
            };
            gui.Controls.Add(button);
            gui.ClientSize = new System.Drawing.Size(button.Right, button.Height);
            gui.Show();
        }
    }
}
