/*
 * Displays a matrix-shaped interpreter variable in a form, either as a zoomable image or as a
 * scrolling grid of numbers, with one combo box per extra index that picks which slice is shown.
 * transfer asks native entry points named after the variable's type how many selectors exist and
 * how long each range is, then copies the selected slice into clone. update reads rows, cols,
 * channels and the values from clone into the shared data array, and only then redraws the Image
 * or Grid helper from that array. UI actions do not redraw directly; they set the updated flag on
 * the variable's interpreter entry. Settings are read from property when controls are built and
 * written back by the setIndividualProperty methods.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace Ixveren
{
    class MatrixViewer2 : Viewer
    {
        public Image image;
        Grid grid;

        /// <summary>
        /// Count of slice selector combo boxes on the form. They are named comboBoxes[0] to
        /// comboBoxes[n-1] and looked up by those names, and their chosen indices are kept in
        /// property rather than here.
        /// </summary>
        int numberOfComboBoxes;

        /// <summary>
        /// Values of the shown slice, row-major with channels interleaved: element (y, x, c) sits
        /// at (y * cols + x) * channels + c. With cols 4 and channels 3, the first channel of (1,
        /// 2) is at 18. Image, Grid and the CSV export all read this same layout.
        /// </summary>
        double[] data = new double[0];
        int rows;
        int cols;
        int channels;

        public MatrixViewer2(string __Text, SerializableHashtable __property) : base(__Text, __property)
        { 
            Menu = new MainMenu();
            Menu.MenuItems.Add(new MenuItem("File") { Name = "File" });
            Menu.MenuItems["File"].MenuItems.Add(new MenuItem("Save") { Name = "Save" });
            Menu.MenuItems["File"].MenuItems["Save"].Click += new EventHandler((sender, e) =>
            {
                var dialog = new SaveFileDialog() { FileName = "Untitled.bmp", Filter = "bmp|*.bmp|csv|*.csv|jpg|*.jpg|png|*.png|All files|*.*", InitialDirectory = Directory.GetParent(ScriptEditor.I.Text).FullName, OverwritePrompt = true };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Extensions are compared exactly, so only the lowercase forms listed in the
                    // filter match a branch; any other extension closes the dialog without writing
                    // a file. The image formats save the bitmap the picture box currently holds.
                    if (Path.GetExtension(dialog.FileName) == ".bmp") image.picture.Image.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    if (Path.GetExtension(dialog.FileName) == ".csv")
                    {
                        // Writes one line per matrix row with cols * channels values, the channels
                        // of each element side by side. A 2 x 2 matrix with 3 channels gives two
                        // lines of six values. The values come from data, so only the currently
                        // selected slice is saved.
                        string text = "";
                        for (int y = 0; y < rows; y++)
                        {
                            var buff = new string[cols * channels];
                            for (int x = 0; x < cols; x++)
                                for (int c = 0; c < channels; c++)
                                    buff[x * channels + c] = data[(y * cols + x) * channels + c].ToString();
                            text += string.Join(",", buff) + "\n";
                        }
                        File.WriteAllText(dialog.FileName, text);
                    }
                    if (Path.GetExtension(dialog.FileName) == ".jpg") image.picture.Image.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    if (Path.GetExtension(dialog.FileName) == ".png") image.picture.Image.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            });
            Menu.MenuItems.Add(new MenuItem("View") { Name = "View" });
            Menu.MenuItems["View"].MenuItems.Add(new MenuItem("Image") { Name = "Image" });
            Menu.MenuItems["View"].MenuItems["Image"].Click += new EventHandler((sender, e) =>
            {
                // The two views are exclusive: each click checks one item, hides the other view's
                // controls and flags the variable. That flag matters because update only draws the
                // view whose item is checked.
                Menu.MenuItems["View"].MenuItems["Image"].Checked = true;
                image.show(true);
                Menu.MenuItems["View"].MenuItems["Grid"].Checked = false;
                grid.show(false);
                InterpreterOnServer.I.scopes[Viewers.scope(Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(Text)]].updated = true;
            });
            Menu.MenuItems["View"].MenuItems.Add(new MenuItem("Grid") { Name = "Grid" });
            Menu.MenuItems["View"].MenuItems["Grid"].Click += new EventHandler((sender, e) =>
            {
                Menu.MenuItems["View"].MenuItems["Image"].Checked = false;
                image.show(false);
                Menu.MenuItems["View"].MenuItems["Grid"].Checked = true;
                grid.show(true);
                InterpreterOnServer.I.scopes[Viewers.scope(Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(Text)]].updated = true;
            });
            Menu.MenuItems["View"].MenuItems.Add("-");
            Menu.MenuItems["View"].MenuItems.Add(new MenuItem("Always on top") { Name = "Always on top" });
            Menu.MenuItems["View"].MenuItems["Always on top"].Click += new EventHandler((sender, e) =>
            {
                // This toggles rather than sets, which is why the saved value is restored below
                // with a single PerformClick.
                TopMost = !TopMost;
                Menu.MenuItems["View"].MenuItems["Always on top"].Checked = TopMost;
            });

            // Both helpers must exist before the PerformClick calls below, because the View
            // handlers call show on both. Grid also creates the Panel control that transfer later
            // positions.
            image = new Image(this);
            grid = new Grid(this);

            // Saved view state is replayed through the menu handlers. With nothing saved, the
            // Image view is chosen; if Grid was saved as checked, its click runs second and wins.
            if (property.tryGetValue<bool>("Image", true)) Menu.MenuItems["View"].MenuItems["Image"].PerformClick();
            if (property.tryGetValue<bool>("Grid", false)) Menu.MenuItems["View"].MenuItems["Grid"].PerformClick();
            if (property.tryGetValue<bool>("Always on top", false)) Menu.MenuItems["View"].MenuItems["Always on top"].PerformClick();
        }

        protected override unsafe void transfer(Variable variable)
        {
            {
                // comboBoxes生成
                int newNumberOfComboBoxes = Unmanaged.I.entry<Unmanaged.ip>("getNumberOfComboBoxes__" + variable.type)(variable.pointer);
                // Controls are rebuilt only when the number of selectors changes. Otherwise the
                // existing boxes and their saved choices are reused.
                if (numberOfComboBoxes != newNumberOfComboBoxes)
                {
                    for (int i = 0; i < numberOfComboBoxes; i++) Controls.Remove(Controls["comboBoxes[" + i            + "]"]);
                    numberOfComboBoxes = newNumberOfComboBoxes;
                    for (int i = 0; i < numberOfComboBoxes; i++)
                    {
                        // Boxes sit 60 pixels apart starting at x = 10, so box i spans 10 + 60i to
                        // 60 + 60i.
                        var comboBox = new ComboBox() { Left = 10 + i * 60, Name = "comboBoxes[" + i + "]", Size = new System.Drawing.Size(50, 0) };
                        comboBox.SelectedIndexChanged += new EventHandler((sender_, e_) =>
                        {
                            var o = (ComboBox)sender_;
                            // The choice is stored under the box name plus .SelectedIndex.
                            // transfer and update read it back from property, not from the box.
                            property[o.Name + ".SelectedIndex"] = o.SelectedIndex;
                            InterpreterOnServer.I.scopes[Viewers.scope(Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(Text)]].updated = true;
                        });
                        Controls.Add(comboBox);
                    }
                    // A saved picture location wins; otherwise the picture starts just below the
                    // first box, or at the top when there are none. The grid's Panel moves to the
                    // right of the last box so the two do not overlap.
                    image.picture.Location = property.tryGetValue("Image.picture.Location", new Point(0, 0 < numberOfComboBoxes ? Controls["comboBoxes[0]"].Bottom : 0));
                    Controls["Panel"].Location = new Point(0 < numberOfComboBoxes ? Controls["comboBoxes[" + (numberOfComboBoxes - 1) + "]"].Right + 10 : 0, 0);
                }
            }

            // indices goes in holding the saved choices, and the native sizes entry fills counts
            // with one range length per selector. fixed pins both arrays so the native code can
            // write through the pointers.
            var indices = new int        [numberOfComboBoxes]; for (int i = 0; i < numberOfComboBoxes; i++) indices[i]    = property.tryGetValue<int>("comboBoxes[" + i + "].SelectedIndex", 0);
            var counts  = new int        [numberOfComboBoxes];
            fixed (int* p1 = indices)
            fixed (int* p2 = counts)
                Unmanaged.I.entry<Unmanaged.vppp>("sizes__" + variable.type)(variable.pointer, p1, p2);

            for (int i = 0; i < numberOfComboBoxes; i++)
            {
                var comboBox = (ComboBox)Controls["comboBoxes[" + i + "]"];
                // Items are refilled only when the length changes, listing 0 to count - 1 as text.
                if (comboBox.Items.Count != counts[i])
                {
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(Enumerable.Range(0, counts[i]).Select(n => n.ToString()).ToArray());
                }
                // An empty range has no valid slice, so the method stops before the transfer call
                // and clone keeps its previous contents.
                if (counts[i] == 0) return;
                // Clamps a stale choice into range: a saved index 7 with a range of 5 becomes 4.
                // Assigning SelectedIndex raises SelectedIndexChanged when the value differs,
                // which stores the clamped index in property and flags the variable again.
                indices[i] = Math.Min(indices[i], counts[i] - 1);
                comboBox.SelectedIndex = indices[i];
            }
            // Copies the slice picked by all indices from the variable into clone, which update
            // then reads.
            fixed (int* p = indices) Unmanaged.I.entry<Unmanaged.vppp>("transfer__" + variable.type)(variable.pointer, p, clone.pointer);
        }

        public override unsafe void update()
        {
            // Rebuilds indices from property so that clone is queried for the same slice transfer
            // selected.
            var indices = new int[numberOfComboBoxes]; for (int i = 0; i < numberOfComboBoxes; i++) indices[i] = property.tryGetValue<int>("comboBoxes[" + i + "].SelectedIndex", 0);

            fixed (int* p = indices)
            {
                rows     = Unmanaged.I.entry<Unmanaged.ipp>("rows__"    + clone.type)( clone.pointer, p);
                cols     = Unmanaged.I.entry<Unmanaged.ipp>("cols__"    + clone.type)( clone.pointer, p);
                channels = Unmanaged.I.entry<Unmanaged.ipp>("channels__"+ clone.type)( clone.pointer, p);
            }
            // An empty result, such as zero rows, skips both the read and all redrawing, so the
            // views keep their last contents. It also guards &data[0], which would throw on an
            // empty array.
            int length = rows * cols * channels;
            if (0 < length)
            {
                // The buffer is reused while the element count stays the same, even when the shape
                // changes, for example from 4 x 6 to 6 x 4.
                if (data.Length != length) data = new double[length];
                fixed (int* p1 = indices)
                fixed (double* p2 = &data[0])
                    Unmanaged.I.entry<Unmanaged.vppp>("data__" + clone.type)(clone.pointer, p1, p2);

                // Only the visible view is refreshed. The hidden one catches up once its View item
                // is clicked, since that click flags the variable.
                if (Menu.MenuItems["View"].MenuItems["Image"].Checked) image.update();
                if (Menu.MenuItems["View"].MenuItems["Grid" ].Checked) grid.update();
            }
        }

        protected override void setIndividualProperty()
        {
            property["Image" ] = Menu.MenuItems["View"].MenuItems["Image"].Checked;
            property["Grid"  ] = Menu.MenuItems["View"].MenuItems["Grid" ].Checked;
            property["Always on top"] = TopMost;

            image.setIndividualProperty();
            grid.setIndividualProperty();
        }

        public override void updateGUI()
        {
        }


        /// <summary>
        /// Shows a window of at most rowCount x columnCount elements of data in a DataGridView. Its
        /// own scroll bars choose which part of the matrix that window covers, so the DataGridView
        /// never holds more cells than are visible.
        /// </summary>
        class Grid
        {
            MatrixViewer2 parent;
            VScrollBar rows_bar;
            HScrollBar columns_bar;
            DataGridView grid;
            /// <summary>
            /// These are the requested window size from the text boxes. update clips them to the
            /// matrix size to get the grid's actual counts.
            /// </summary>
            int rowCount;
            int columnCount;

            public Grid(MatrixViewer2 __parent)
            {
                parent      = __parent;

                rowCount    = parent.property.tryGetValue<int>("RowCount"   , 10);
                columnCount = parent.property.tryGetValue<int>("ColumnCount", 10);

                Control last;
                parent. Controls.Add(new Panel() { Name = "Panel" });
                // Each text box is placed at the Right of the control added just before it, so the
                // label and box pairs run left to right across the panel.
                parent.Controls["Panel"].Controls.Add(new Label() { AutoSize = true, Text = "Rows" }); last = new TextBox() { Left = parent.Controls["Panel"].Controls[parent.Controls["Panel"].Controls.Count - 1].Right, Name = "RowCount TextBox", Text = rowCount.ToString(), Width = 40 }; parent.Controls["Panel"].Controls.Add(last);
                last.KeyDown += new KeyEventHandler((sender_, e_) =>
                {
                    // Only Enter applies the value. If parsing fails, TryParse still writes 0 into
                    // rowCount; the grid keeps its current rows until the next update clips to
                    // that value.
                    if (e_.KeyCode == Keys.Return && int.TryParse(((TextBox)sender_).Text, out rowCount))
                    {
                        grid.RowCount = Math.Min(parent.rows, rowCount);
                        resize(null, null);
                    }
                });
                parent.Controls["Panel"].Controls.Add(new Label() { AutoSize = true, Left = last.Right, Text = "Columns" }); last = new TextBox() { Left = parent.Controls["Panel"].Controls[parent.Controls["Panel"].Controls.Count - 1].Right, Name = "ColumnCount TextBox", Text = columnCount.ToString(), Width = 40 }; parent.Controls["Panel"].Controls.Add(last);
                last.KeyDown += new KeyEventHandler((sender_, e_) =>
                {
                    if (e_.KeyCode == Keys.Return && int.TryParse(((TextBox)sender_).Text, out columnCount))
                    {
                        grid.ColumnCount = Math.Min(parent.cols, columnCount);
                        resize(null, null);
                    }
                });
                parent.Controls["Panel"].Controls.Add(new Label() { AutoSize = true, Left = last.Right, Text = "Font size" }); last = new TextBox() { Left = parent.Controls["Panel"].Controls[parent.Controls["Panel"].Controls.Count - 1].Right, Name = "Font size TextBox", Text = parent.property.tryGetValue<float>("Grid.Font.Size", 10).ToString(), Width = 40 }; parent.Controls["Panel"].Controls.Add(last);
                last.KeyDown += new KeyEventHandler((sender_, e_) =>
                {
                    float fontSize;
                    // The font applies at once. Consolas is monospaced, so digits line up across
                    // cells.
                    if (e_.KeyCode == Keys.Return && float.TryParse(((TextBox)sender_).Text, out fontSize)) grid.Font = new System.Drawing.Font("Consolas", fontSize);
                });
                // The panel ends at the last text box, and its height is what resize subtracts for
                // the grid.
                parent.Controls["Panel"].Width  =                                       last.Right;
                parent.Controls["Panel"].Height = last.Bottom;

                parent.Controls.Add(rows_bar = new VScrollBar());
                // Scrolling only flags the variable. The new offset is read from Value in update
                // when the cells are refilled.
                rows_bar.Scroll += new ScrollEventHandler((sender_, e_) =>
                {
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });
                parent.Controls.Add(columns_bar = new HScrollBar());
                columns_bar.Scroll += new ScrollEventHandler((sender_, e_) =>
                {
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });
                // Built without its own scroll bars because the two bars above scroll through the
                // whole matrix. The font size is parsed from the text box created above, so that
                // box must exist first.
                parent.Controls.Add(grid = new DataGridView()
                {
                    AllowUserToAddRows = false,
                    ColumnCount = columnCount,
                    Font        = new System.Drawing.Font("Consolas", float.Parse(parent.Controls["Panel"].Controls["Font size TextBox"].Text)),
                    RowCount    = rowCount,
                    ScrollBars  = ScrollBars.None,
                    Top         = parent.Controls["Panel"].Bottom,
                });
                grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                // DoubleBuffered is not public on DataGridView, so it is set through reflection to
                // reduce flicker when many cells are rewritten.
                grid.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(grid, true, null);
                parent.Resize += new EventHandler(resize);
                // Called once directly so that the first layout does not wait for a form resize.
                resize(null, null);
            }

            public void show(bool bVisible)
            {
                parent.Controls["Panel"].Visible = bVisible;
                rows_bar.Visible = bVisible;
                columns_bar.Visible = bVisible;
                grid.Visible = bVisible;
            }

            void resize(object sender, EventArgs e)
            {
                // The grid fills the client area except for the vertical bar's width on the right
                // and the panel plus horizontal bar's height.
                grid.Size = new System.Drawing.Size(parent.ClientSize.Width - rows_bar.Width, parent.ClientSize.Height - (parent.Controls["Panel"].Height + columns_bar.Height));

                // 行ヘッダの高さを決める。列ヘッダを含めて正方形にしたいので、行数+1で割る
                grid.ColumnHeadersHeight = Math.Max(4, grid.Height / (grid.RowCount + 1));
                // With a grid 220 pixels high and 10 rows, the header and each row get 220 / 11 =
                // 20 pixels. 4 is the floor when the grid is very small.
                for (int r = 0; r < grid.RowCount; r++) grid.Rows[r].Height = grid.ColumnHeadersHeight;

                // 列ヘッダの幅を決める
                grid.RowHeadersWidth = Math.Max(4, grid.Width / (grid.ColumnCount + 1));
                // Likewise, a 330 pixel wide grid with 10 columns gives the row header and every
                // column 30 pixels.
                for (int c = 0; c < grid.ColumnCount; c++) grid.Columns[c].Width = grid.RowHeadersWidth;

                // The bars sit against the right and bottom edges and match the grid's height and
                // width.
                rows_bar   .Location = new System.Drawing.Point(parent.ClientSize.Width - rows_bar.Width, grid.Location.Y);
                rows_bar   .Height   = grid.Height;
                columns_bar.Location = new System.Drawing.Point(grid.Location.X, parent.ClientSize.Height - columns_bar.Height);
                columns_bar.Width    = grid.Width;
            }

            public void update()
            {
                // The shown window is the requested size clipped to the matrix, so a 5 x 3 matrix
                // with the default 10 x 10 request shows 5 rows and 3 columns. Layout is redone
                // only when these counts change.
                var newRowCount    = Math.Min(parent.rows, rowCount);
                var newColumnCount = Math.Min(parent.cols, columnCount);
                if (grid.RowCount != newRowCount || grid.ColumnCount != newColumnCount)
                {
                    grid.RowCount    = newRowCount;
                    grid.ColumnCount = newColumnCount;
                    resize(null, null);
                }

                // WinForms scroll bars only reach Maximum - LargeChange + 1, so this makes the
                // largest Value rows - RowCount, the first row of the last full window. With 100
                // rows, 10 shown and LargeChange 10, Maximum is 99 and Value stops at 90, showing
                // rows 90 to 99.
                rows_bar.Maximum = parent.rows + rows_bar.LargeChange - grid.RowCount - 1;
                // Value is clamped in case the matrix shrank since the last update. The row
                // headers then show absolute matrix indices starting at that offset.
                int row_start = rows_bar.Value = Math.Min(rows_bar.Value, parent.rows - grid.RowCount); for (int r = 0; r < grid.RowCount   ; r++) grid.Rows   [                 r].HeaderCell.Value = (r + row_start).ToString();

                columns_bar.Maximum = parent.cols + columns_bar.LargeChange - grid.ColumnCount - 1;
                int col_start = columns_bar.Value = Math.Min(columns_bar.Value, parent.cols - grid.ColumnCount); for (int c = 0; c < grid.ColumnCount; c++) grid.Columns[                 c].HeaderCell.Value = (c + col_start).ToString();

                // Each cell shows every channel of its element, one per line, which is why the
                // cell style wraps text.
                for (int r = 0; r < grid.RowCount; r++) for (int c = 0; c < grid.ColumnCount;c++)
                    {
                        var buff = new List<string>();
                        for (int ch = 0; ch < parent.channels; ch++) buff.Add(parent.data[((r + row_start) * parent.cols + (c + col_start)) * parent.channels + ch].ToString());
                        grid.Rows[r].Cells[c].Value = string.Join(Environment.NewLine, buff);
                    }
            }

            public void setIndividualProperty()
            {
                // The requested sizes are saved, not the clipped counts, so a larger window
                // returns when a larger matrix is shown.
                parent.property["RowCount"   ] = rowCount;
                parent.property["ColumnCount"] = columnCount;
                parent.property["Grid.Font.Size"] = grid.Font.Size;
            }
        }


        /// <summary>
        /// Renders data as a bitmap in a stretched PictureBox sized to the matrix times zoom. It
        /// supports middle-button panning, zoom by wheel or keys, and a status line that reads back
        /// the values under the cursor.
        /// </summary>
        public class Image
        {
            MatrixViewer2 parent;
            public PictureBox picture;
            /// <summary>
            /// Scale from matrix elements to screen pixels. The wheel and keys keep it between 1/32
            /// and 32 by doubling and halving, while the desktop fit can set any value.
            /// </summary>
            public double zoom;
            string mode;

            /// <summary>
            /// (-1, -1) means no middle-button drag is under way; otherwise this holds the grabbed
            /// point in picture coordinates.
            /// </summary>
            Point dragPoint = new Point(-1, -1);
            Bitmap bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            /// <summary>
            /// Staging buffer of Height * Stride bytes that the native bitmap function fills before
            /// it is copied into the locked bitmap.
            /// </summary>
            byte[] data = new byte[0];

            public Image(MatrixViewer2 __parent)
            {
                parent = __parent;

                parent.Controls.Add(new StatusStrip() { LayoutStyle = ToolStripLayoutStyle.Flow, Name = "StatusStrip" });
                ((StatusStrip)parent.Controls["StatusStrip"]).Items.Add(new ToolStripStatusLabel() { Name = "ToolStripStatusLabel" });

                parent. Controls.Add(picture = new PictureBox() { SizeMode = PictureBoxSizeMode.StretchImage });
                picture.MouseDown += new MouseEventHandler((sender_, e_) => { if (e_.Button == MouseButtons.Middle) dragPoint = e_.Location; });
                picture.MouseEnter += new EventHandler((sender_, e_) => picture.Focus());
                picture.MouseMove += new MouseEventHandler(convert);
                picture.MouseUp += new MouseEventHandler((sender_, e_) => { if (e_.Button == MouseButtons.Middle) dragPoint = new Point(-1, -1); });
                picture.MouseWheel += new MouseEventHandler((sender_, e_) =>
                {
                    var p = parent.PointToClient(Cursor.Position);
                    // Zooming only happens while the cursor lies inside the form's bounds,
                    // measured in client coordinates.
                    if (0 <= p.X && p.X < parent.Width && 0 <= p.Y && p.Y < parent.Height)
                    {
                        double zoom_ = zoom;
                        if (0 < e_.Delta) zoom = Math.Min(zoom * 2, 32);
                        if (e_.Delta < 0) zoom = Math.Max(1.0 / 32, zoom / 2);
                        p -= new System.Drawing.Size(picture.Location);
                        // Keeps the matrix point under the cursor fixed: an offset p into the
                        // picture grows to p * zoom / zoom_, so the picture moves by p * (1 - zoom
                        // / zoom_). Going from zoom 1 to 2 with p.X = 100 shifts the picture 100
                        // pixels left, and the point that was at 100 is again under the cursor.
                        double d = 1 - zoom / zoom_;
                        picture.Location += new System.Drawing.Size((int)(p.X * d), (int)(p.Y * d));
                        picture.Size = new System.Drawing.Size((int)(parent.cols * zoom), (int)(parent.rows * zoom));
                    }
                });
                zoom = parent.property.tryGetValue<double>("Image.zoom", 1);

                parent.Menu.MenuItems["File"].MenuItems.Add(new MenuItem("Copy to the clipboard") { Name = "Copy to the clipboard", Shortcut = Shortcut.CtrlC });
                // Copies the bitmap as last rendered, including any vertical flip.
                parent.Menu.MenuItems["File"].MenuItems["Copy to the clipboard"].Click += new EventHandler((sender_, e_) => Clipboard.SetImage(bitmap));

                parent.Menu.MenuItems.Add(new MenuItem("Image") { Name = "Image" });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Standard") { Name = "Standard" });
                // Each mode item only sets mode and flags the variable; mode selects which native
                // bitmap function update calls. These items carry no check mark.
                parent.Menu.MenuItems["Image"].MenuItems["Standard"].Click += new EventHandler((sender_, e_) => { mode = "Standard"; InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true; });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Zero becomes 128") { Name = "Zero becomes 128" });
                parent.Menu.MenuItems["Image"].MenuItems["Zero becomes 128"].Click += new EventHandler((sender_, e_) => { mode = "Zero becomes 128"; InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true; });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Normalization"   ) { Name = "Normalization"    });
                parent.Menu.MenuItems["Image"].MenuItems["Normalization"].Click += new EventHandler((sender_, e_) => { mode = "Normalization"   ; InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true; });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Multiply 255"    ) { Name = "Multiply 255"     });
                parent.Menu.MenuItems["Image"].MenuItems["Multiply 255"].Click += new EventHandler((sender_, e_) => { mode = "Multiply 255"    ; InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true; });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Jet with normalization") { Name = "Jet with normalization" });
                parent.Menu.MenuItems["Image"].MenuItems["Jet with normalization"].Click += new EventHandler((sender_, e_) => { mode = "Jet with normalization"; InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true; });
                parent.Menu.MenuItems["Image"].MenuItems.Add("-");
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Fit the window to the image (F)") { Name = "Fit the window to the image (F)" });
                parent.Menu.MenuItems["Image"].MenuItems["Fit the window to the image (F)"].Click += new EventHandler((sender_, e_) =>
                {
                    // The picture moves to the left edge under the selectors, and the client area
                    // is sized to the picture at its current zoom plus the selector row and status
                    // strip.
                    int yLocation = 0 < parent.numberOfComboBoxes ? parent.Controls["comboBoxes[0]"].Bottom : 0;
                    picture.Location = new Point(0, yLocation);
                    parent.ClientSize = new System.Drawing.Size(picture.Width, picture.Height + yLocation + parent.Controls["StatusStrip"].Height);
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Fit the window to the desktop (D)") { Name = "Fit the window to the desktop (D)" });
                parent.Menu.MenuItems["Image"].MenuItems["Fit the window to the desktop (D)"].Click += new EventHandler((sender_, e_) =>
                {
                    int yLocation = 0 < parent.numberOfComboBoxes ? parent.Controls["comboBoxes[0]"].Bottom : 0;
                    picture.Location = new Point(0, yLocation);
                    // The window border, Size minus ClientSize, is taken off the primary screen's
                    // working area before fitting. For a 1900 x 1000 area, no selectors, a 22
                    // pixel status strip and a 400 x 300 matrix, zoom is min(4.75, 978 / 300) =
                    // 3.26, so the height limits it.
                    var WorkingAreaSize = Screen.PrimaryScreen.WorkingArea.Size - (parent.Size - parent.ClientSize);
                    zoom = Math.Min(WorkingAreaSize.Width / (double)parent.cols, (WorkingAreaSize.Height - yLocation - parent.Controls["StatusStrip"].Height) / (double)parent.rows);
                    parent.Location = new Point(0, 0);
                    parent.ClientSize = new System.Drawing.Size((int)(parent.cols * zoom), (int)(parent.rows * zoom) + yLocation + parent.Controls["StatusStrip"].Height);
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Recover the original image (R)") { Name = "Recover the original image (R)" });
                parent.Menu.MenuItems["Image"].MenuItems["Recover the original image (R)"].Click += new EventHandler((sender_, e_) =>
                {
                    int yLocation = 0 < parent.numberOfComboBoxes ? parent.Controls["comboBoxes[0]"].Bottom : 0;
                    picture.Location = new Point(0, yLocation);
                    // Returns to one pixel per element, with the client area sized to the matrix
                    // itself.
                    zoom = 1.0;
                    parent.ClientSize = new System.Drawing.Size(parent.cols, parent.rows + yLocation + parent.Controls["StatusStrip"].Height);
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });
                parent.Menu.MenuItems["Image"].MenuItems.Add(new MenuItem("Flip the image vertically") { Name = "Flip the image vertically" });
                parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Click += new EventHandler((sender_, e_) =>
                {
                    // Toggles, so the saved flag below is restored by one PerformClick. update
                    // applies the flip to the bitmap, and convert reverses it when mapping the
                    // cursor to a row.
                    parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Checked = !parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Checked;
                    InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                });

                // Standard is the default when no mode was saved.
                mode = parent.property.tryGetValue<string>("Image.mode", "Standard");
                if (parent.property.tryGetValue("Image.Flip the image vertically", false)) parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].PerformClick();

                parent.KeyDown += new KeyEventHandler((sender_, e_) =>
                {
                    // Shortcuts act only in the Image view. F, D and R reuse the menu handlers.
                    // The numeric keypad plus and minus change zoom without the cursor anchoring
                    // the wheel uses, so the picture keeps its top-left corner.
                    if (picture.Visible)
                        switch (e_.KeyCode)
                        {
                            case Keys.F:
                                parent.Menu.MenuItems["Image"].MenuItems["Fit the window to the image (F)"].PerformClick();
                                break;
                            case Keys.D:
                                parent.Menu.MenuItems["Image"].MenuItems["Fit the window to the desktop (D)"].PerformClick();
                                break;
                            case Keys.R:
                                parent.Menu.MenuItems["Image"].MenuItems["Recover the original image (R)"].PerformClick();
                                break;
                            case Keys.Add:
                                zoom = Math.Min(zoom * 2, 32);
                                InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                                break;
                            case Keys.Subtract:
                                zoom = Math.Max(1.0 / 32, zoom / 2);
                                InterpreterOnServer.I.scopes[Viewers.scope(parent.Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(parent.Text)]].updated = true;
                                break;
                        }
                });
                // KeyPreview lets the form see these keys before the focused child control, such
                // as the picture, which takes focus on MouseEnter.
                parent.KeyPreview = true;
            }

            public void show(bool bVisible)
            {
                // Hides or shows every control and menu the image view owns, so only the grid's
                // controls remain when it is off.
                parent.Controls["StatusStrip"].Visible = bVisible;
                picture.Visible = bVisible;
                parent.Menu.MenuItems["File"].MenuItems["Copy to the clipboard"].Visible = bVisible;
                parent.Menu.MenuItems["Image"].Visible = bVisible;
            }

            public void update()
            {
                // The bitmap is recreated only when its shape changes, and the old one is disposed
                // after the swap. update is only reached when rows, cols and channels are all
                // above zero, so the new bitmap is never empty.
                if (bitmap.Width != parent.cols || bitmap.Height != parent.rows) { var previous = bitmap; bitmap = new Bitmap(parent.cols, parent.rows, System.Drawing.Imaging.PixelFormat.Format32bppArgb); previous.Dispose(); }
                var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, parent.cols, parent.rows), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // Stride can exceed cols * 4 when rows are padded, so both the buffer size and the
                // stride passed to native code use it rather than the width.
                int length = bitmapData.Height * bitmapData.Stride;
                if (data.Length != length) data = new byte[length];
                try
                {
                    // The function name joins the mode, with spaces turned into underscores, and
                    // the channel count: Zero becomes 128 with 3 channels looks up
                    // bitmap__Zero_becomes_128__3. It receives the doubles, the byte buffer, rows,
                    // cols and the stride.
                    Unmanaged.I.entry<Unmanaged.vdbiii>("bitmap__" + mode.Replace(' ', '_') + "__" + parent.channels)(parent.data, data, parent.rows, parent.cols, bitmapData.Stride);
                }
                catch
                {
                }
                // The buffer bytes go into the locked bitmap memory, and the bitmap is unlocked
                // before it is flipped or shown.
                Marshal.Copy(data, 0, bitmapData.Scan0, data.Length);
                bitmap.UnlockBits(bitmapData);
                // Rotating 180 degrees and then mirroring horizontally amounts to a vertical flip.
                // Every update first rewrites all pixels from data, so the flip never accumulates.
                if (parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Checked) bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                picture.Image = bitmap;
                // Picture size follows zoom on each update, which is how key zoom and the desktop
                // fit take effect.
                picture.Size = new System.Drawing.Size((int)(parent.cols * zoom), (int)(parent.rows * zoom));
            }

            public void setIndividualProperty()
            {
                parent.property["Image.picture.Location"] = picture.Location;
                parent.property["Image.zoom"] = zoom;
                parent.property["Image.Flip the image vertically"] = parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Checked;
                parent.property["Image.mode"] = mode;
            }

            void convert(object sender, MouseEventArgs e)
            {
                // While dragging, e.Location is relative to the picture, which moves with it, so
                // shifting by e.Location - dragPoint keeps the grabbed point under the cursor.
                if (0 <= dragPoint.X) picture.Location += new System.Drawing.Size(e.Location) - new System.Drawing.Size(dragPoint);
                var p = parent.PointToClient(Cursor.Position);
                // Maps screen to matrix: with zoom 2 and the picture at (10, 30), a cursor at
                // client (51, 71) maps to element (20, 20).
                p.X = (int)((p.X - picture.Location.X) / zoom);
                p.Y = (int)((p.Y - picture.Location.Y) / zoom);
                // With the flip on, the shown row counts from the bottom; for 100 rows, screen row
                // 20 is matrix row 79.
                if (parent.Menu.MenuItems["Image"].MenuItems["Flip the image vertically"].Checked) p.Y = parent.rows - 1 - p.Y;
                // Outside the matrix, the status line keeps its last text.
                if (0 <= p.X && p.X < parent.cols && 0 <= p.Y && p.Y < parent.rows)
                {
                    var temp = new List<string>();
                    // The status reads like (1, 2, 3) at (20, 79) in 640 x 100 x 3: the channel
                    // values, then the element, then cols by rows by channels.
                    for (int c = 0; c < parent.channels; c++) temp.Add(parent.data[(p.Y * parent.cols + p.X) * parent.channels + c].ToString());
                    ((StatusStrip)parent.Controls["StatusStrip"]).Items["ToolStripStatusLabel"].Text = "(" + string.Join(", ", temp) + ") at (" + p.X + ", " + p.Y + ") in " + parent.cols + " x " + parent.rows + " x " + parent.channels;
                }
            }
        }
    }
}
