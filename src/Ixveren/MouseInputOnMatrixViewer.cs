/*
 * Opens a MatrixViewer2 on the root-scope variable named by nameOfVariable and reports mouse
 * activity over its picture as four ints: x, y, button events and wheel delta. The event handlers
 * write fields and raise flags 0–3, which pair with the value slots at instances 0, 2, 4 and 6.
 * update copies the fields into those slots and then clears button, so each button event is
 * reported once. The wheel value is not cleared and stays until the next wheel event.
 */
using System.Windows.Forms;

namespace Ixveren
{
    class MouseInputOnMatrixViewer : InputDevice
    {
        /// <summary>
        /// button is a bitmask. Mouse down sets left 1, right 4 and middle 16; mouse up sets 2, 8
        /// and 32; a double click sets 64, 128 and 256.
        /// </summary>
        int x, y, button, wheel;
        public string nameOfVariable;
        public MouseInputOnMatrixViewer(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            createInstance("int");
            createInstance("int");
            createInstance("int");
            x = y = button = wheel = 0;
        }
        unsafe protected override void update()
        {
            *(int*)instances[0].pointer = x;
            *(int*)instances[2].pointer = y;
            *(int*)instances[4].pointer = button;
            *(int*)instances[6].pointer = wheel;
            button = 0;
        }
        public override void createGUI()
        {
            var interpreter = InterpreterOnServer.I;
            // nameOfVariable must be set before createGUI runs, because it is used to find the
            // variable's index in the root scope.
            Variable variable = interpreter.scopes["root"][interpreter.parser.ID2index[nameOfVariable]];
            if (variable != null)
            {
                // The viewer key has the form "root;name;type". Any viewer already open under that
                // key is closed first, so only one window shows this variable.
                string key = "root;" + nameOfVariable + ";" + variable.type;
                if (Viewers.I.viewers.ContainsKey(key))
                    Viewers.I.viewers[key].intentionalClose();
                gui = new MatrixViewer2(key, property);
                PictureBox pictureBox = ((MatrixViewer2)gui).image.picture;
                pictureBox.MouseDoubleClick += delegate (object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                        button |= 64;
                    if (e.Button == MouseButtons.Right)
                        button |= 128;
                    if (e.Button == MouseButtons.Middle)
                        button |= 256;
                    flags[2] = 1;
                };
                pictureBox.MouseDown += delegate (object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                        button |= 1;
                    if (e.Button == MouseButtons.Right)
                        button |= 4;
                    if (e.Button == MouseButtons.Middle)
                        button |= 16;
                    flags[2] = 1;
                };
                pictureBox.MouseMove += delegate (object sender, MouseEventArgs e)
                {
                    double zoom = ((MatrixViewer2)gui).image.zoom;
                    // Dividing by zoom turns screen pixels into matrix cells. For example, at zoom
                    // 4 a pointer at e.X 10 gives x 2, after the cast cuts off the fraction.
                    x = (int)(e.X / zoom);
                    y = (int)(e.Y / zoom);
                    flags[0] = flags[1] = 1;
                };
                pictureBox.MouseUp += delegate (object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                        button |= 2;
                    if (e.Button == MouseButtons.Right)
                        button |= 8;
                    if (e.Button == MouseButtons.Middle)
                        button |= 32;
                    flags[2] = 1;
                };
                pictureBox.MouseWheel += delegate (object sender, MouseEventArgs e)
                {
                    wheel = e.Delta;
                    flags[3] = 1;
                };
            }
        }
    }
}
