/*
 * A window for editing one C++ file whose path is the form's Text. Saving writes the file and runs
 * Builder, which may rename and reformat it. The editor then reloads from Builder's path and
 * cursor position. Compiler diagnostics arrive through error(), which fills a messages box under
 * the editor and scrolls to the reported line. The Edit menu asks clang for code completion at the
 * caret and prints the result to the console. Zoom, location and size are saved in ScriptEditor's
 * settings.
 */
namespace Ixveren
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    class CppEditor : Form
    {
        ExtendedRichTextBox r;

        public CppEditor(string f)
        {
            // Text doubles as the file path: every read and write uses it, and save replaces it
            // with Builder's path.
            Text = f;
            Controls.Add(r = new ExtendedRichTextBox()
            {
                Font = new Font("Consolas", 12),
                WordWrap = false,
                BackColor = Color.FromArgb(0, 40, 0),
                ForeColor = Color.LightGray,
                ZoomFactor = ScriptEditor.I.settings.tryGetValue<float>("CppEditor.ZoomFactor", 1),
            });
            Controls.Add(new TextBox()
            {
                Font = new Font("Consolas", 12),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                WordWrap = false,
                Name = "messages",
            });
            Controls.Add(new StatusStrip()
            {
                Name = "statusStrip",
            });
            (Controls["statusStrip"] as StatusStrip).Items.Add(new ToolStripStatusLabel()
            {
                Name = "type",
            });
            try
            {
                r.Text = File.ReadAllText(Text);
            }
            catch
            {
                // Used when the file cannot be read. The "// inputs" marker is what Builder's
                // header regex looks for.
                r.Text = "#pragma once\r\n\r\nstatic void main(\r\n    // inputs\r\n    // outputs\r\n    )\r\n{\r\n}\r\n";
            }
            Menu = new MainMenu();
            MenuItem mi;
            MenuItem item;
            Menu.MenuItems.Add(mi = new MenuItem("&File"));
            mi.MenuItems.Add(item = new MenuItem("&Open the file at the current line")
            {
                Shortcut = Shortcut.F2,
            });
            item.Click += (sender, e) =>
            {
                // The result of AnalyzeIncludeFiles is indexed by the caret's zero-based line
                // number. The entry found is opened in another editor.
                ScriptEditor.I.launchCppEditor(new AnalyzeIncludeFiles().analyze(Text)[r.GetLineFromCharIndex(r.SelectionStart)]);
            };
            mi.MenuItems.Add(item = new MenuItem("&Save")
            {
                Shortcut = Shortcut.CtrlS,
            });
            item.Click += save;
            mi.MenuItems.Add(item = new MenuItem("Save and &commit")
            {
                Shortcut = Shortcut.CtrlO,
            });
            item.Click += (sender, e) =>
            {
                save(null, null);
                ShowWorkingFiles.I.commitAfterSave(Text);
            };
            Menu.MenuItems.Add(mi = new MenuItem("&Edit"));
            mi.MenuItems.Add(item = new MenuItem("&Completion")
            {
                Shortcut = Shortcut.F3,
            });
            item.Click += (sender, e) =>
            {
                Unmanaged.I.print("\n\n" + Text + "\n");
                // clang reads the file from disk, so unsaved text is written first.
                File.WriteAllText(Text, r.Text);
                string args = "-cc1 -ferror-limit 1 -fms-extensions -fno-caret-diagnostics -fsyntax-only ";
                args += "-std=c++14 -Wno-everything -code-completion-at=\"" + Text + "\":";
                // clang wants one-based positions. A caret at column index 3 of line index 9 gives
                // ":10:4".
                args += (r.GetLineFromCharIndex(r.SelectionStart) + 1) + ":";
                args += (r.SelectionStart - r.GetFirstCharIndexOfCurrentLine() + 1) + " \"" + Text + "\"";
                // Each non-empty entry of the INCLUDE environment variable becomes an -I option.
                args += string.Concat(Environment.GetEnvironmentVariable("include").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(d => " -I\"" + d + "\""));
                Unmanaged.I.print(RunExternalProgram.run(@"..\..\..\..\LLVM\clang++.exe", args));
            };
            FormClosed += (sender, e) =>
            {
                ScriptEditor.I.cppEditors.Remove(this);
                ScriptEditor.I.settings["CppEditor.ZoomFactor"] = r.ZoomFactor;
            };
            Move += (sender, e) =>
            {
                ScriptEditor.I.settings["CppEditor.Location"] = Location;
            };
            Resize += resize;
            StartPosition = FormStartPosition.Manual;
            Location = UtilityForServer.relocateToScreen(ScriptEditor.I.settings.tryGetValue<Point>("CppEditor.Location", Location));
            Size = ScriptEditor.I.settings.tryGetValue<Size>("CppEditor.Size", Size);
            Show();
            r.Click += click;
            r.KeyUp += click;
        }

        /// <summary>
        /// Nothing is written when UtilityForServer.createDirectory returns false. Builder can
        /// rename the file and move the cursor, so the editor takes b.path and b.cursorPos. It then
        /// reloads the formatted text with the horizontal scroll reset. Old messages are cleared
        /// and their box collapsed to zero height.
        /// </summary>
        void save(object sender, EventArgs e)
        {
            if (UtilityForServer.createDirectory(Text))
            {
                File.WriteAllText(Text, r.Text);
                var b = new Builder(Text, r.SelectionStart, true, true);
                Text = b.path;
                r.endUpdate();
                r.savedSelectionStart = b.cursorPos;
                r.Text = File.ReadAllText(b.path);
                r.posHorz = 0;
                r.beginUpdate();
                Controls["messages"].Text = "";
                Controls["messages"].Height = 0;
                resize(null, null);
            }
        }

        void resize(object sender, EventArgs e)
        {
            // The editor fills the client area above the messages box and status strip. Setting
            // the messages height to 0 therefore gives the editor everything above the strip.
            r.Size = new Size(ClientSize.Width,
                ClientSize.Height - Controls["messages"].Height - Controls["statusStrip"].Height);
            Controls["messages"].Location = new Point(0, r.Height);
            Controls["messages"].Width = ClientSize.Width;
            ScriptEditor.I.settings["CppEditor.Size"] = Size;
        }

        void click(object sender, EventArgs e)
        {
            (Controls["statusStrip"] as StatusStrip).Items["type"].Text = "Ln " + (r.GetLineFromCharIndex(r.SelectionStart) + 1);
        }

        /// <summary>
        /// Receives one compiler Match with "line" and "message" groups. A message already in the
        /// box is not added again. The box grows one font height per line, up to a quarter of the
        /// client height.
        /// </summary>
        public void error(Match message)
        {
            bool is_empty = Controls["messages"].Text == "";
            var new_message = message.Groups["line"].Value + ": " + message.Groups["message"].Value + "\r\n";
            if (Controls["messages"].Text.IndexOf(new_message) < 0)
            {
                Controls["messages"].Text += new_message;
                Controls["messages"].Height = Math.Min(
                    Controls["messages"].Font.Height * (Controls["messages"] as TextBox).Lines.Length,
                    ClientSize.Height / 4);
            }
            resize(null, null);
            r.endUpdate();
            if (is_empty)
            {
                // Only the first message moves the saved caret. It goes to the start of the
                // reported line, clamped to the last line; a non-numeric line makes int.Parse
                // throw.
                r.savedSelectionStart = r.GetFirstCharIndexFromLine(Math.Min(int.Parse(message.Groups["line"].Value), r.Lines.Length) - 1);
            }
            // This centres the caret vertically. If the caret is 500 px down in a 400 px box,
            // posVert grows by 300, but never below 0.
            r.posVert = Math.Max(0, r.posVert + r.GetPositionFromCharIndex(r.savedSelectionStart).Y - r.Height / 2);
            r.beginUpdate();
            click(null, null);
        }
    }
}
