/*
 * Shows a dialog that renames a function to the typed name. On OK it moves the function's
 * "____"-suffixed .cpp files to the new path, rewrites calls of the old name in script XML files
 * and the editor's selected text box, updates references in every .cpp file, rebuilds each moved
 * or changed file, and closes.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;

namespace Ixveren {
	class Rename : Form {
		public Rename(string oldName) {
			var textBox = new TextBox() {
				Location = new Point(10, 10),
				Size = new Size(170, 20),
				Text = oldName
			};
			Controls.Add(textBox);
			var ok = new Button() {
				Location = new Point(10, 40),
				Size = new Size(80, 30),
				Text = "OK"
			};
			Controls.Add(ok);
			ok.Click += (object sender, System.EventArgs e) => {
				var oldFile = Interpreter.functionNameToFile(oldName);
				var newFile = Interpreter.functionNameToFile(textBox.Text);
				// If createDirectory returns false, that file is not moved or rebuilt.
				foreach(var f in Directory.GetFiles(Path.GetDirectoryName(oldFile), Path.GetFileName(oldFile)+"____*.cpp")) {
					var newFileName = f.Replace('/', '\\').Replace(oldFile, newFile);
					if(UtilityForServer.createDirectory(newFileName)) {
						File.Move(f, newFileName);
						new Builder(newFileName, 0, true, true);
					}
				}

				foreach(var file in Directory.GetFiles(@"..\..\..\..\..\Script\", "*.xml", SearchOption.AllDirectories)) {
					// The file whose path equals ScriptEditor.I.Text is not rewritten on disk.
					if(file != ScriptEditor.I.Text) {
						var beforeReplacingText = File.ReadAllText(file);
						// The lookbehind skips names after a word character or dot, so renaming
						// foo leaves x.foo( and barfoo( alone.
						var afterReplacingText = Regex.Replace(beforeReplacingText, @"(?<![\w.])"+Regex.Escape(oldName)+@"\(", textBox.Text+"(");
						if(beforeReplacingText != afterReplacingText) {
							File.WriteAllText(file, afterReplacingText);
						}
					}
				}

				ScriptEditor.I.getSelectedRTB().Text = Regex.Replace(ScriptEditor.I.getSelectedRTB().Text, @"(?<![\w.])"+Regex.Escape(oldName)+@"\(", textBox.Text+"(");

				foreach(var cppFile in Directory.GetFiles(@"..\..\..\..\..\Cpp\", "*.cpp", SearchOption.AllDirectories)) {
					var beforeReplacingText = File.ReadAllText(cppFile);
					var uri = new System.Uri(Directory.GetParent(cppFile).FullName+"\\");
					// The inner replace swaps the old file's path relative to this folder for the
					// new one; the outer one renames the underscore form, e.g. a.b as a_b.
					var afterReplacingText = Regex.Replace(Regex.Replace(beforeReplacingText, @"(?<!\w)"+Regex.Escape(uri.MakeRelativeUri(new System.Uri(Path.GetFullPath(oldFile)))+"____"), uri.MakeRelativeUri(new System.Uri(Path.GetFullPath(newFile)))+"____"), @"\b"+Regex.Escape(oldName.Replace(".", "_"))+@"(?=____|\b)", textBox.Text.Replace(".", "_"));
					if(beforeReplacingText != afterReplacingText) {
						File.WriteAllText(cppFile, afterReplacingText);
						new Builder(cppFile.Replace(@"\/", "/").Replace('/', '\\'), 0, true, true);
					}
				}
				Close();
			};
			var cancel = new Button() {
				Location = new Point(100, 40),
				Size = new Size(80, 30),
				Text = "Cancel"
			};
			Controls.Add(cancel);
			cancel.Click += (object sender, System.EventArgs e) => {
				Close();
			};
			ClientSize = new Size(190, 80);
		}
	}
}
