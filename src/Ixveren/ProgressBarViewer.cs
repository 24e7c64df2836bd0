/*
 * Shows a watched variable as a progress bar. Each transfer has the unmanaged ProgressBar transfer
 * fill the clone, reads the clone as a double fraction and maps it onto the bar's 0 to 10000
 * range. The bar is resized to the client area on every resize, and the window stays on top.
 */
using System.Windows.Forms; 
using System.Drawing;


namespace Ixveren
{
    class ProgressBarViewer : Viewer
    {
        public ProgressBarViewer(string n, SerializableHashtable p) : base(n, p)
        {
            Controls.Add(
                new ProgressBar()
                {
                    Name = "ProgressBar",
                    Size = ClientSize,
                    Style = ProgressBarStyle.Continuous
                }
                );

            ((ProgressBar)Controls["ProgressBar"]).Minimum = 0;
            ((ProgressBar)Controls["ProgressBar"]).Maximum = 10000;

            Resize += (sender, e) => {
                Controls["ProgressBar"].Size = ClientSize;
            };

            TopMost = true;
        }

        protected override unsafe void transfer(Variable variable)
        {
            // For example, 0.25 becomes 2500, while 1.3 clamps to 10000 and -0.1 clamps to 0.
            Unmanaged.I.entry<Unmanaged.vppp>("transfer__ProgressBar").Invoke(variable.pointer, null, clone.pointer);
            ((ProgressBar)Controls["ProgressBar"]).Value = System.Math.Max(0, System.Math.Min(((ProgressBar)Controls["ProgressBar"]).Maximum, (int)(((ProgressBar)Controls["ProgressBar"]).Maximum * (*(double*)(clone.pointer)))));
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
