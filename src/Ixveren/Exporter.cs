/*
 * Shows a Windows Forms dialog that collects export settings for the script open in
 * ScriptEditor.I, saves them beside that script, and builds a standalone executable from them. The
 * constructor stacks controls with bottomOf and rightOf and fills two checklists from object files
 * and DLLs found on disk. It then tries to restore saved settings through open. Export embeds the
 * script, renders an icon, builds with MSBuild, prunes the output folder, copies chosen DLLs,
 * links object files through writeDLL, runs the post-build commands, saves the settings and
 * closes. Save and open share slash-delimited strings for the checklists, keyed by the panel
 * names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Ixveren
{
	internal class Exporter : Form
	{
		/// <summary>
		/// These fields hold the controls whose values Save writes and open restores; the two
		/// checklist panels and the Save and Test buttons are instead looked up by Name through
		/// Controls[...].
		/// </summary>
		private Button openProjectFile;
		private TextBox outputPath;
		private TextBox icon;
		private TextBox mainWindow;
		private TextBox postBuildEvent;
		private CheckBox showScriptEditor;
		private CheckBox enableSSE;
		private CheckBox log;
		private CheckBox consoleApplication;

        /// <summary>
        /// Releases the unmanaged icon handle made by Bitmap.GetHicon, which the Export handler
        /// frees once the icon file is written.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        
        /// <summary>
        /// Gives the point 10 pixels below a control's bottom edge at the same X, e.g. a control at
        /// (10,10) with height 23 gives (10,43).
        /// </summary>
        private Point bottomOf(Control control)
		{
			return control.Location + new Size(0, control.Height + 10);
		}

		/// <summary>
		/// Gives the point 10 pixels past a control's right edge at the same Y, used to put an
		/// input beside its label.
		/// </summary>
		private Point rightOf(Control control)
		{
			return control.Location + new Size(control.Width + 10, 0);
		}

		public Exporter()
		{
			Controls.Add
			(
				openProjectFile = new Button()
				{
					AutoSize = true,
                    Location = new Point(10, 10),
					Text = "Open a project file"
				}
			);

			openProjectFile.Click += (sender, e) =>
			{
				// The dialog suggests the script's own file name and opens in an Export folder
				// resolved against the working directory.
				OpenFileDialog dialog = new OpenFileDialog()
				{
                    FileName = Path.GetFileName(ScriptEditor.I.Text),
					Filter = "Project files|*.xml|All files|*.*",
					InitialDirectory = @"..\..\..\..\..\Export"
				};

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// Loading only fills the controls; nothing is written until Save or Export
					// runs.
					open(SerializableHashtable.read(dialog.FileName));
				}
			};

			Label outputPathLabel;
			Controls.Add(outputPathLabel = new Label()
			{
				AutoSize = true,
                Location = bottomOf(openProjectFile),
				Text = "Output path"
			});

			// Defaults to the script file name without extension; Export and the post-build tokens
			// treat this text as a folder under the Export directory.
			Controls.Add
			(
				outputPath = new TextBox()
				{
					AutoSize = true,
                    Location = rightOf(outputPathLabel),
                    Width = 300,
					Text = Path.GetFileNameWithoutExtension(ScriptEditor.I.Text)
				}
			);

			Controls.Add
			(
				showScriptEditor = new CheckBox()
				{
					AutoSize = true,
                    Location = bottomOf(outputPathLabel),
					Text = "Show the script editor"
				}
			);

			Controls.Add
			(
				enableSSE = new CheckBox()
				{
					AutoSize = true,
                    Location = bottomOf(showScriptEditor),
					Text = "Enable SSE"
				}
			);

			Label iconLabel;
			Controls.Add(iconLabel = new Label()
			{
				AutoSize = true,
                Location = bottomOf(enableSSE),
				Text = "Icon"
			});

			Controls.Add
			(
				icon = new TextBox()
				{
                    Location = rightOf(iconLabel)
				}
			);

			Controls.Add
			(
				log = new CheckBox()
				{
					AutoSize = true,
                    Location = bottomOf(iconLabel),
					Text = "Log"
				}
			);

			Label mainWindowLabel;
			Controls.Add(mainWindowLabel = new Label()
			{
				AutoSize = true,
                Location = bottomOf(log),
				Text = "Main window"
			});

			Controls.Add
			(
				mainWindow = new TextBox()
				{
                    Location = rightOf(mainWindowLabel)
				}
			);

			Controls.Add
			(
				consoleApplication = new CheckBox()
				{
					AutoSize = true,
                    Location = bottomOf(mainWindowLabel),
					Text = "Console application"
				}
			);

			// The panel Name doubles as the key Save and open use in the settings file, so
			// renaming it means changing both.
			Controls.Add
			(
				new FlowLayoutPanel()
				{
					AutoScroll = true,
					BorderStyle = BorderStyle.FixedSingle,
					FlowDirection = FlowDirection.TopDown,
                    Location = bottomOf(consoleApplication),
					Name = "Unmanaged objs",
					Size = new Size(380, 180),
					WrapContents = false
				}
			);

			// One checkbox per .obj file, labelled without extension; Export rebuilds the full
			// path from that label.
			foreach (string file in Directory.GetFiles(@"..\..\..\..\..\Cpp\unmanaged", "*.obj"))
			{
				Controls["Unmanaged objs"].Controls.Add
				(
					new CheckBox()
					{
						AutoSize = true,
						Font = new Font("Consolas", 9f),
						Margin = new Padding(0),
						Text = Path.GetFileNameWithoutExtension(file)
					}
				);
			}

			Controls.Add
			(
				new FlowLayoutPanel()
				{
					AutoScroll = true,
					BorderStyle = BorderStyle.FixedSingle,
					FlowDirection = FlowDirection.TopDown,
					Location = rightOf(Controls["Unmanaged objs"]),
					Name = "DLLs under \"Library\"",
					Size = new Size(380, 180),
					WrapContents = false
				}
			);

			// Searches subfolders too; each label becomes the path relative to Library with
			// backslash separators, which Export appends to the Library path when copying.
			foreach (string file in Directory.GetFiles(@"..\..\..\..\..\Library", "*.dll", SearchOption.AllDirectories))
			{
				Controls["DLLs under \"Library\""].Controls.Add
				(
					new CheckBox()
					{
						AutoSize = true,
						Font = new Font("Consolas", 9f),
						Margin = new Padding(0),
                        Text = file.Replace(@"\/", "/").Replace('/', '\\').Replace(@"..\..\..\..\..\Library\", "")
                    }
				);
			}

			Controls.Add
			(
				new Label()
				{
					AutoSize = true,
                    Location = bottomOf(Controls["Unmanaged objs"]),
					Name = "Post-build event",
					Text = "Post-build event"
				}
			);

			Controls.Add
			(
				postBuildEvent = new TextBox()
				{
					Font = new Font("Consolas", 10f),
                    Location = bottomOf(Controls["Post-build event"]),
					Multiline = true,
					ScrollBars = ScrollBars.Vertical,
					Size = new Size(780, 180)
				}
			);

			Controls.Add
			(
				new Button()
				{
					AutoSize = true,
                    Location = bottomOf(postBuildEvent),
					Name = "Save",
					Text = "Save"
				}
			);

			// Writes the settings to "<script dir>\<script name>.export.xml", e.g. C:\s\demo.xml
			// gives C:\s\demo.export.xml; checked items are joined as "/a/b/" so open can match
			// "/name/" as a whole entry, and no selection gives "//".
			Controls["Save"].Click += (sender, e) =>
			{
				new SerializableHashtable()
				{
					{ "outputPath", outputPath.Text },
                    { "showScriptEditor", showScriptEditor.Checked },
                    { "enableSSE", enableSSE.Checked },
					{ "icon", icon.Text },
					{ "log", log.Checked },
					{ "mainWindow", mainWindow.Text },
					{ "consoleApplication", consoleApplication.Checked },
					{ "Unmanaged objs", "/" + string.Join(
                        "/",
                        Controls["Unmanaged objs"].Controls.Cast<CheckBox>().Where(t => t.Checked).Select(t => t.Text)) + "/"
                    },
					{ "DLLs under \"Library\"", "/" + string.Join(
                        "/",
                        Controls["DLLs under \"Library\""].Controls.Cast<CheckBox>().Where(t => t.Checked).Select(t => t.Text)) + "/" },
					{ "postBuildEvent", postBuildEvent.Text.Replace(Environment.NewLine, "\n") }
				}.write(Path.GetDirectoryName(ScriptEditor.I.Text) + "\\" + Path.GetFileNameWithoutExtension(ScriptEditor.I.Text) + ".export.xml");
			};

            Controls.Add
            (
                new Button()
                {
                    AutoSize = true,
                    Location = rightOf(Controls["Save"]),
                    Name = "Test",
                    Text = "Test"
                }
            );

            // Runs the post-build commands on their own, without building anything.
            Controls["Test"].Click += (sender, e) =>
            {
                runPostBuildEvent();
            };

            Button export;
            Controls.Add
            (
                export = new Button()
                {
                    AutoSize = true,
                    Location = rightOf(Controls["Test"]),
                    Text = "Export"
                }
            );

            export.Click += (sender, e) =>
            {
                // Reads the script's project file, expands its include definitions into the code,
                // and writes the result to embeddedScript.xml for the build to embed; the expanded
                // code is also scanned for module calls further down.
                var scriptEditorProperties = SerializableHashtable.read(ScriptEditor.I.Text);
                string code = (string)scriptEditorProperties["code"];
                IncludeDefinitions.include(ref code, ScriptEditor.I.Text);
                scriptEditorProperties["code"] = code;
                scriptEditorProperties.write(@"..\..\..\embeddedScript.xml");

                // This local shadows the TextBox field, which is why the text box is reached as
                // this.outputPath.
                string outputPath = Path.GetFullPath(@"..\..\..\..\..\Export\" + this.outputPath.Text);

                // Renders the icon text, not a file, centred in 40-point Arial on a filled 128x128
                // bitmap.
                using (Bitmap bitmap = new Bitmap(128, 128))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0xe0, 0xe0)))
                        {
                            graphics.FillRectangle(brush, 0, 0, bitmap.Width, bitmap.Height);
                        }

                        using (Font font = new Font("Arial", 40f))
                        {
                            using (SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 32, 32, 32)))
                            {
                                graphics.DrawString
                                (
                                    icon.Text,
                                    font,
                                    brush,
                                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                    new StringFormat()
                                    {
                                        Alignment = StringAlignment.Center,
                                        LineAlignment = StringAlignment.Center
                                    }
                                );
                            }
                        }

                        // GetHicon creates an unmanaged handle; the icon is saved to exporter.ico
                        // in the working directory and then the handle is destroyed, while MSBuild
                        // later receives the full path of that file as ApplicationIcon.
                        using (Icon icon = Icon.FromHandle(bitmap.GetHicon()))
                        {
                            using (FileStream stream = new FileStream(".\\exporter.ico", FileMode.Create, FileAccess.Write))
                            {
                                icon.Save(stream);
                            }

                            DestroyIcon(icon.Handle);
                        }
                    }
                }

                // With both boxes checked this becomes
                // "EXPORT;EXPORT_showScriptEditor;EXPORT_log", passed to MSBuild as
                // DefineConstants.
                string constants = "EXPORT";
                if(showScriptEditor.Checked)
                {
                    constants += ";EXPORT_showScriptEditor";
                }
                if (log.Checked)
                {
                    constants += ";EXPORT_log";
                }

                // The source keeps its original text so the finally block can restore it; when a
                // main window is given, the token EXPORT_specifiedMainWindow is replaced with that
                // text for this build only.
                string scriptEditorCode = File.ReadAllText(@"..\..\..\..\Integra\ScriptEditor.cs");
                string exportedScriptEditorCode = scriptEditorCode;
                if (mainWindow.Text != "")
                {
                    exportedScriptEditorCode = exportedScriptEditorCode.Replace("EXPORT_specifiedMainWindow", mainWindow.Text);
                }
                File.WriteAllText(@"..\..\..\..\Integra\ScriptEditor.cs", exportedScriptEditorCode);
                try
                {
                    // Exe builds a console program and Winexe a windowed one.
                    string outputType = consoleApplication.Checked ? "Exe" : "Winexe";
                    // RunExternalProgram.run returns the tool's output as text, which is echoed
                    // through Unmanaged.I.print.
                    string result = RunExternalProgram.run
                    (
                        @"C:\Program Files\Microsoft Visual Studio\2022\Community\MSBuild\Current\Bin\MSBuild.exe",
                        $@"..\..\..\..\Integra\Ixveren.csproj /p:ApplicationIcon=""{Path.GetFullPath(@".\exporter.ico")}"";Configuration=Release;DefineConstants=""{constants}"";OutputPath=""{outputPath}"";OutputType={outputType};Platform=""x64"" /t:build"
                    );
                    Unmanaged.I.print(result + "\n");

                    // The Output project is built into the same folder only when the script editor
                    // is shown, with PostBuildEvent set to empty.
                    if(showScriptEditor.Checked)
                    {
                        result = RunExternalProgram.run
                        (
                            @"C:\Program Files\Microsoft Visual Studio\2022\Community\MSBuild\Current\Bin\MSBuild.exe",
                            $@"..\..\..\..\Output\Output.csproj /p:Configuration=Release;DefineConstants=""{constants}"";OutputPath=""{outputPath}"";Platform=""x64"";PostBuildEvent= /t:build"
                        );
                        Unmanaged.I.print(result + "\n");
                    }
                }
                finally
                {
                    // Restores ScriptEditor.cs whether the builds succeed or throw.
                    File.WriteAllText(@"..\..\..\..\Integra\ScriptEditor.cs", scriptEditorCode);
                }

                // Renames the built Integra.exe after the output folder, e.g. ...\Export\Demo
                // gives Demo.exe, overwriting any earlier copy.
                File.Copy(outputPath + @"\Integra.exe", outputPath + "\\" + Path.GetFileName(outputPath) + ".exe", true);
                File.Delete(outputPath + @"\Integra.exe");

                // Strips .config, .pdb and .svnExe files and SharpSvn.dll from the output folder.
                foreach (string file in Directory.EnumerateFiles(outputPath, "*.config"))
                {
                    File.Delete(file);
                }
                File.Delete(outputPath + @"\SharpSvn.dll");
                foreach (string file in Directory.EnumerateFiles(outputPath, "*.pdb"))
                {
                    File.Delete(file);
                }
                foreach (string file in Directory.EnumerateFiles(outputPath, "*.svnExe"))
                {
                    File.Delete(file);
                }

                // Resets embeddedScript.xml to placeholder text once the build has consumed it.
                File.WriteAllText(@"..\..\..\embeddedScript.xml", "This is an embedded resource used in the exported executable.");

                // Copies each checked DLL into the output root by file name alone, so its Library
                // subfolder is not kept.
                foreach (CheckBox checkBox in Controls["DLLs under \"Library\""].Controls)
                {
                    if (checkBox.Checked)
                    {
                        File.Copy(@"..\..\..\..\..\Library\" + checkBox.Text, outputPath + "\\" + Path.GetFileName(checkBox.Text), true);
                    }
                }

                // Full paths in a set keep each object once; the checked unmanaged objects plus
                // every object from the Integra unmanaged Release folder are linked into
                // modules.0000.dll.
                HashSet<string> unmanagedObjs = new HashSet<string>();
                foreach (CheckBox checkBox in Controls["Unmanaged objs"].Controls)
                {
                    if (checkBox.Checked)
                    {
                        unmanagedObjs.Add(Path.GetFullPath(@"..\..\..\..\..\Cpp\unmanaged\" + checkBox.Text + ".obj"));
                    }
                }
                foreach (string file in Directory.GetFiles(@"..\..\..\..\..\Integra\Unmanaged\x64\Release", "*.obj"))
                {
                    unmanagedObjs.Add(Path.GetFullPath(file));
                }
                writeDLL(outputPath, 0, unmanagedObjs.ToList());

                // The empty entry in use lets call names be tried without any namespace prefix as
                // well as under each using directive.
                HashSet<string> moduleObjs = new HashSet<string>();
                List<string> use = new List<string>() { "" };
                foreach (Match m in Regex.Matches(code, @"^using\s+(?'name'[^;]+);", RegexOptions.Multiline))
                {
                    use.Add(m.Groups["name"].Value);
                }
                // Each dotted identifier followed by "(" is mapped to a folder under Cpp\modules,
                // dots becoming backslashes, and every file named "<name>____*.obj" there is
                // collected; e.g. "using A.B;" with a call "c.d(" searches Cpp\modules\A\B\c for
                // d____*.obj.
                foreach (Match m in Regex.Matches(code, @"(?'name'\w+(\.\w+)*)\("))
                {
                    foreach (string u in use)
                    {
                        string name = @"..\..\..\..\..\Cpp\modules\" + u.Replace('.', '\\') + @"\" + m.Groups["name"].Value.Replace('.', '\\');
                        // Names with no matching folder make GetFiles throw, and the empty catch
                        // skips them.
                        try
                        {
                            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(name), Path.GetFileName(name) + "____*.obj"))
                            {
                                moduleObjs.Add(Path.GetFullPath(file));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // The collected module objects are linked into modules.0001.dll.
                writeDLL(outputPath, 1, moduleObjs.ToList());

                // Post-build commands run after both DLLs exist; clicking Save then persists the
                // settings before the dialog closes.
                runPostBuildEvent();

                ((Button)Controls["Save"]).PerformClick();
                Close();
            };

			// Restores saved settings if the .export.xml exists and reads; any failure leaves the
			// constructor's defaults.
			try
			{
				open(SerializableHashtable.read(Path.GetDirectoryName(ScriptEditor.I.Text) + "\\" + Path.GetFileNameWithoutExtension(ScriptEditor.I.Text) + ".export.xml"));
			}
			catch
			{
			}

			// Sizes the form to the right edge of the post-build box and the bottom of the Export
			// button, each plus a 10-pixel margin.
			ClientSize = new Size(postBuildEvent.Location.X + postBuildEvent.Width + 10, export.Location.Y + export.Height + 10);
		}

        /// <summary>
        /// Links the given objects with link.exe into "&lt;path&gt;\modules.NNNN.dll", the index
        /// padded to four digits (0 gives modules.0000.dll); /FORCE:MULTIPLE lets duplicate symbols
        /// through, and the .exp and .lib files with the same base name are then deleted.
        /// </summary>
        private void writeDLL(string path, int index, List<string> objs)
        {
            string outputPath = path + "\\modules." + index.ToString("D4") + ".";
            Unmanaged.I.print(RunExternalProgram.run
            (
                "link.exe",
                "\"" + string.Join("\" \"", objs) + "\" /DLL /FORCE:MULTIPLE /LTCG /MACHINE:X64 /NOLOGO /OPT:ICF /OPT:REF /OUT:\"" + outputPath + "dll\""
            ) + "\n\n");
            File.Delete(outputPath + "exp");
            File.Delete(outputPath + "lib");
        }

        /// <summary>
        /// Runs each line of the post-build box through the command interpreter named by ComSpec
        /// with /c, one after another; $scriptDir$ becomes the script's folder and $outputDir$ the
        /// full export folder.
        /// </summary>
        private void runPostBuildEvent()
        {
            foreach (string line in postBuildEvent.Text.Split('\n', '\r'))
            {
                Process process = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        Arguments = "/c " + line.Replace("$scriptDir$", Path.GetDirectoryName(ScriptEditor.I.Text)).Replace("$outputDir$", Path.GetFullPath(@"..\..\..\..\..\Export\" + outputPath.Text)),
                        FileName = Environment.GetEnvironmentVariable("ComSpec"),
                        RedirectStandardOutput = true,
                        UseShellExecute = false
                    }
                };

                process.Start();
                // Standard output is read to the end before WaitForExit, and the text is printed
                // through Unmanaged.I.print.
                Unmanaged.I.print(process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                process.Close();
            }
        }

        /// <summary>
        /// Each missing key falls back to a default, with the output path defaulting to the script
        /// name as in the constructor.
        /// </summary>
        private void open(SerializableHashtable s)
		{
			outputPath.Text = s.tryGetValue("outputPath", Path.GetFileNameWithoutExtension(ScriptEditor.I.Text));
            showScriptEditor.Checked = s.tryGetValue("showScriptEditor", false);
            enableSSE.Checked = s.tryGetValue("enableSSE", false);
			icon.Text = s.tryGetValue<string>("icon", "");
            log.Checked = s.tryGetValue("log", false);
            mainWindow.Text = s.tryGetValue<string>("mainWindow", "");
            consoleApplication.Checked = s.tryGetValue<bool>("consoleApplication", false);
            
			string v = s.tryGetValue<string>("Unmanaged objs", "");
			foreach (CheckBox checkBox in Controls["Unmanaged objs"].Controls)
			{
                // A box is checked only when "/label/" occurs in the saved string; saved entries
                // with no matching box are ignored.
                checkBox.Checked = 0 <= v.IndexOf("/" + checkBox.Text + "/");
			}

			v = s.tryGetValue<string>("DLLs under \"Library\"", "");
            foreach (CheckBox checkBox in Controls["DLLs under \"Library\""].Controls)
            {
                checkBox.Checked = 0 <= v.IndexOf("/" + checkBox.Text + "/");
            }

            // Line breaks were stored as "\n" by Save and are turned back into Environment.NewLine
            // for the multiline box.
            postBuildEvent.Text = s.tryGetValue<string>("postBuildEvent", "").Replace("\n", Environment.NewLine);
        }
	}
}
