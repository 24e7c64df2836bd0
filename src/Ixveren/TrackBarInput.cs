/*
 * Track bar input device that outputs the bar's value and the last mouse button event as two ints.
 * Each update evaluates the minimum, maximum and requested-value trees. The GUI's own 20 ms timer
 * then copies these numbers into the TrackBar. Moving the bar stores the new value under "Text"
 * and raises flag 0, and update clamps output into the current range before writing it.
 */
using System;
using System.Windows.Forms;

namespace Ixveren
{
    class TrackBarInput : InputDevice
    {
        int output;
        /// <summary>
        /// Holds only the most recent button event as one code, not a bitmask. Mouse down gives 1,
        /// 4 or 16 and mouse up gives 2, 8 or 32. update does not clear it.
        /// </summary>
        int button;
        public IxverenTree tree_minimum;
        public IxverenTree tree_maximum;
        public IxverenTree tree_specifiedValue;
        int minimum;
        int maximum;
        /// <summary>
        /// -1 means no requested position is waiting. Only non-negative values count as requests.
        /// </summary>
        int specifiedValue = -1;
        public TrackBarInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            createInstance("int");
            set();
            button = 0;
        }
        void set()
        {
            // If parsing fails, TryParse sets output to 0 and the flag is not raised.
            if (int.TryParse(property.tryGetValue<string>("Text", "0"), out output))
                flags[0] = 1;
        }
        /// <summary>
        /// The output is clamped to the range. For example, with minimum 0, maximum 10 and output
        /// 15, the native value becomes 10.
        /// </summary>
        unsafe protected override void update()
        {
            minimum = *((int*)InterpreterOnServer.I.exec(tree_minimum).pointer);
            maximum = *((int*)InterpreterOnServer.I.exec(tree_maximum).pointer);
            try
            {
                // The script's request is read and then overwritten with -1, so each request is
                // taken only once. Any exception from evaluating or reading it leaves
                // specifiedValue as it was.
                int* p = ((int*)InterpreterOnServer.I.exec(tree_specifiedValue).pointer);
                if (0 <= *p)
                    specifiedValue = *p;
                *p = -1;
            }
            catch { }
            *((int*)instances[0].pointer) = Math.Max(minimum, Math.Min(output, maximum));
            *((int*)instances[2].pointer) = button;
        }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        class GUI : Ixveren.GUI
        {
            TrackBarInput parent;
            TrackBar trackBar;
            public GUI(SerializableHashtable property, TrackBarInput _parent)
                : base(property)
            {
                parent = _parent;
                // The initial Maximum is set equal to the stored value so that Value is valid
                // until the timer applies the real range. If "Text" doesn't parse, int.Parse
                // throws here.
                int value = int.Parse(property.tryGetValue<string>("Text", "0"));
                Controls.Add(trackBar = new TrackBar
                {
                    Maximum = value,
                    Size = ClientSize,
                    Value = value,
                });
                trackBar.ValueChanged += delegate
                {
                    property["Text"] = trackBar.Value.ToString();
                    parent.set();
                };
                trackBar.MouseDown += delegate (object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                        parent.button = 1;
                    if (e.Button == MouseButtons.Right)
                        parent.button = 4;
                    if (e.Button == MouseButtons.Middle)
                        parent.button = 16;
                    // flags[1] pairs with the button slot at instances[3].
                    parent.flags[1] = 1;
                };
                trackBar.MouseUp += delegate (object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                        parent.button = 2;
                    if (e.Button == MouseButtons.Right)
                        parent.button = 8;
                    if (e.Button == MouseButtons.Middle)
                        parent.button = 32;
                    parent.flags[1] = 1;
                };
                Resize += new EventHandler(GUI_Resize);
                Timer timer = new Timer { Interval = 20 };
                timer.Tick += new EventHandler(Timer_Tick);
                timer.Start();
                FormClosed += delegate { timer.Dispose(); };
            }
            void GUI_Resize(object sender, EventArgs e)
            {
                trackBar.Size = ClientSize;
                // The bar first fills the client area. Then the form takes the bar's size back, so
                // a bar that keeps its own height decides the form's height.
                ClientSize = trackBar.Size;
            }
            void Timer_Tick(object sender, EventArgs e)
            {
                // The range properties are assigned only when they differ, which avoids setting
                // them again on every tick.
                if (trackBar.Minimum != parent.minimum)
                    trackBar.Minimum = parent.minimum;
                if (trackBar.Maximum != parent.maximum)
                    trackBar.Maximum = parent.maximum;
                // Setting a Value outside the bar's range would throw, so the request is clamped
                // first. The new value reaches parent.set through ValueChanged.
                if (trackBar.Value != parent.specifiedValue && 0 <= parent.specifiedValue)
                    trackBar.Value = Math.Max(trackBar.Minimum, Math.Min(parent.specifiedValue, trackBar.Maximum));
                // The request is cleared after this tick whether or not it was applied.
                parent.specifiedValue = -1;
            }

            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            { }
        }
    }
}
