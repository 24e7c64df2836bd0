/*
 * Shows a watched variable as text in a self-sizing label. The variable is converted through the
 * unmanaged transfer for its type, and the clone is read back as a string.
 */
using System.Windows.Forms; 

namespace Ixveren
{
    class StringViewer : Viewer
    {
        public StringViewer(string n, SerializableHashtable p) : base(n, p)
        {
            Controls.Add(label = new Label() { AutoSize = true });
            ClientSize = label.Size;
        }

        Label label;

        protected override unsafe void transfer(Variable variable)
        {
            Unmanaged.I.entry<Unmanaged.vppp>("transfer__" + variable.type)(variable.pointer, null, clone.pointer);
            label.Text = Unmanaged.I.getString(clone.pointer);
            // The window is resized to fit the label after each text change.
            ClientSize = label.Size;
        }

        protected override void setIndividualProperty()
        {
        }

        public override void updateGUI()
        {
        }

        public override void update()
        {
        }
    };
}
