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
            label.Text = Unmanaged.I.getString(variable.pointer);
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
