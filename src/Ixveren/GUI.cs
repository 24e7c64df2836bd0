using System.Drawing;
using System.Windows.Forms;

namespace Ixveren
{
    // The window of a viewer or of an input device: its place, size and "open" are kept in its property.
    abstract class GUI : Form
    {
        public SerializableHashtable property;
        public bool bIntentionalClose;
        bool bClosedByProgram;

        protected GUI(SerializableHashtable __property)
        {
            property = __property;
            StartPosition = FormStartPosition.Manual;
            // Placement is restored on Load, and the Move/Resize handlers are attached only
            // afterwards, so the default placement never overwrites the saved values.
            Load += (sender, e) =>
            {
                Location = UtilityForServer.relocateToScreen(property.tryGetValue("Location", Location));
                Size = property.tryGetValue("Size", Size);
                property["open"] = true;
                Move += (sender_, e_) => property["Location"] = Location;
                Resize += (sender_, e_) => property["Size"] = Size;
            };
            FormClosing += (sender, e) =>
            {
                setIndividualProperty();
                // Form.Close also reports UserClosing, so only bClosedByProgram tells a program
                // close apart; that close leaves "open" true.
                if (!bClosedByProgram && e.CloseReason == CloseReason.UserClosing) property["open"] = false;
            };
        }

        protected abstract void setIndividualProperty();
        public abstract void updateGUI();

        // Closed by the user or by a view toggle: it stays closed.
        public void intentionalClose()
        {
            base.Close();
        }

        // Closed by the program (Initialize): it opens again on the next run.
        public new void Close()
        {
            bClosedByProgram = true;
            base.Close();
        }
    };
}
