/*
 * Asks for an SVN log message in a small fixed-size form. Enter or OK closes it with bExitCode
 * true; Escape or Cancel closes it with false. The caller reads logMessage.Text and bExitCode
 * afterwards. The form's location is stored in settings when it closes.
 */
namespace Ixveren
{
    using System.Drawing;
    using System.Windows.Forms;

    class dialogForClosing : Form
    {
        public TextBox logMessage;
        /// <summary>
        /// Stays false unless Enter or OK closed the form.
        /// </summary>
        public bool bExitCode = false;

        public dialogForClosing()
        {
            Text = "The log message for SVN";
            StartPosition = FormStartPosition.Manual;
            Location = ScriptEditor.I.settings.tryGetValue<Point>("dialogForClosing.Location", Location);

            // The height of 1 is ignored, because a single-line TextBox sizes its height from its
            // font.
            Controls.Add(logMessage = new TextBox()
            {
                Location = new Point(10, 10),
                Size = new Size(320, 1),
            });
            logMessage.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    bExitCode = true;
                    Close();
                }
                if (e.KeyCode == Keys.Escape)
                {
                    bExitCode = false;
                    Close();
                }
            };

            Button okButton;
            Controls.Add(okButton = new Button()
            {
                AutoSize = true,
                Location = new Point(30, logMessage.Bottom + 10),
                Text = "OK",
                Size = new Size(120, 1),
            });
            okButton.Click += (sender, e) =>
            {
                bExitCode = true;
                Close();
            };

            Button cancelButton;
            Controls.Add(cancelButton = new Button()
            {
                AutoSize = true,
                Location = new Point(logMessage.Right - 140, logMessage.Bottom + 10),
                Text = "Cancel",
                Size = new Size(120, 1),
            });
            cancelButton.Click += (sender, e) =>
            {
                bExitCode = false;
                Close();
            };

            // This sets a 10 px margin right of the text box and below the buttons. Setting
            // MaximumSize and MinimumSize to the result makes the form non-resizable.
            ClientSize = new Size(logMessage.Right + 10, okButton.Bottom + 10);
            MaximumSize = MinimumSize = Size;
            ControlBox = false;
            FormClosed += (sender, e) =>
            {
                ScriptEditor.I.settings["dialogForClosing.Location"] = Location;
            };
        }
    }
}
