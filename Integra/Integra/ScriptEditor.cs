using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Antlr.Runtime;

namespace Ixveren
{
	// The main window: a tab for each script; the console is the program's standard output.
	class ScriptEditor : Form
	{
		static ScriptEditor instance = new ScriptEditor();
		public static ScriptEditor I { get { return instance; } }

		public SerializableHashtable settings = new SerializableHashtable();
		public List<CppEditor> cppEditors = new List<CppEditor>();
		public Server server;
		public bool bClose;
		// The console is the terminal that started the program: its process (the parent), which Interaction.AppActivate brings forward.
		public int output = int.Parse(File.ReadAllText("/proc/self/stat").Split(')')[1].Split(' ')[2]);
		Conversation conversation;
		TabControl tabs = new TabControl { Dock = DockStyle.Fill };
		MenuItem profile;
		const string settingsFile = "settings.xml";

		ScriptEditor()
		{
			if (File.Exists(settingsFile)) settings = SerializableHashtable.read(settingsFile);
			StartPosition = FormStartPosition.Manual;
			Location = UtilityForServer.relocateToScreen(settings.tryGetValue("ScriptEditor.Location", new Point(0, 0)));
			Size = settings.tryGetValue("ScriptEditor.Size", new Size(800, 600));
			Controls.Add(tabs);
			tabs.SelectedIndexChanged += (sender, e) => Text = tabs.SelectedTab == null ? "" : tabs.SelectedTab.Name;

			Menu = new MainMenu();
			add("File", "New", Shortcut.CtrlN, (sender, e) => open(newPath()));
			add("File", "Open", Shortcut.CtrlO, (sender, e) =>
			{
				var dialog = new OpenFileDialog { Filter = "Scripts|*.xml", InitialDirectory = Path.GetFullPath(@"..\..\..\..\..\Script") };
				if (dialog.ShowDialog() == DialogResult.OK) open(dialog.FileName);
			});
			add("File", "Save", Shortcut.CtrlS, (sender, e) => save());
			add("File", "Close", Shortcut.CtrlW, (sender, e) =>
			{
				var tab = tabs.SelectedTab;
				if (tab == null) return;
				// Mono's TabControl: the focus leaves the editor and a neighbour is selected before the tab goes.
				tabs.Focus();
				if (1 < tabs.TabCount) tabs.SelectedIndex = tabs.SelectedIndex == 0 ? 1 : tabs.SelectedIndex - 1;
				tabs.TabPages.Remove(tab);
			});
			add("File", "Export", Shortcut.None, (sender, e) => new Exporter().Show());
			add("Edit", "Move the section up", Shortcut.CtrlShiftU, (sender, e) => moveSection(-1));
			add("Edit", "Move the section down", Shortcut.CtrlShiftD, (sender, e) => moveSection(1));
			add("Edit", "Add comments to the section", Shortcut.CtrlShiftK, (sender, e) => commentSection(true));
			add("Edit", "Remove comments from the section", Shortcut.CtrlShiftL, (sender, e) => commentSection(false));
			add("Edit", "Rename", Shortcut.F2, (sender, e) => { var call = callAtCursor(); if (call != null) new Rename(call.functionName).Show(); });
			add("Edit", "Edit the C++ code", Shortcut.F12, menuEditCppCode_Click);
			add("Run", "Run", Shortcut.F5, (sender, e) => run(false));
			add("Run", "Run from the cursor", Shortcut.CtrlF5, (sender, e) => run(true));
			add("Run", "Run the section", Shortcut.CtrlShiftF5, (sender, e) => { var section = sectionAtCursor(); if (section != null) run(section.Item1, section.Item2); });
			add("Run", "Stop", Shortcut.ShiftF5, (sender, e) => stop());
			add("Run", "Initialize", Shortcut.None, (sender, e) => InterpreterOnServer.I.initialize());
			profile = add("Run", "Profile", Shortcut.None, (sender, e) => profile.Checked = !profile.Checked);
			add("View", "View", Shortcut.F4, (sender, e) => { InputDevices.I.view(sender, e); Viewers.I.view(sender, e); });
			add("Tools", "Analyze the frequency of use", Shortcut.None, (sender, e) => AnalyzeFrequencyOfUse.analyze());

			foreach (var path in settings.tryGetValue("ScriptEditor.scripts", "").Split('\n').Where(File.Exists)) open(path);
			if (tabs.TabCount == 0) open(newPath());

			server = new Server(settings.tryGetValue("Server.port", 50000));
			conversation = new Conversation();
			// Viewers and InputDevices keep their timers on this thread.
			GC.KeepAlive(Viewers.I);
			GC.KeepAlive(InputDevices.I);
			InterpreterOnServer.I.start();

			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += tick;
			timer.Start();
#if EXPORT
			open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "embeddedScript.xml"), SerializableHashtable.read(GetType().Assembly.GetManifestResourceStream("Ixveren.embeddedScript.xml")));
			Shown += (sender, e) => run(false);
#if !EXPORT_showScriptEditor
			Shown += (sender, e) => Hide();
#endif
#if EXPORT_log
			Console.SetOut(new StreamWriter("log.txt") { AutoFlush = true });
#endif
#else
			FormClosing += (sender, e) =>
			{
				var dialog = new dialogForClosing();
				dialog.ShowDialog();
				if (dialog.bExitCode) ShowWorkingFiles.I.commit(dialog.logMessage.Text);
			};
#endif
			FormClosed += (sender, e) =>
			{
				settings["ScriptEditor.Location"] = Location;
				settings["ScriptEditor.Size"] = Size;
				settings["ScriptEditor.scripts"] = string.Join("\n", tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
				settings.write(settingsFile);
				stop();
				InterpreterOnServer.I.bFinish = true;
				server.listener.Stop();
				conversation.bRun = false;
			};
		}

		MenuItem add(string menu, string item, Shortcut shortcut, EventHandler click)
		{
			if (Menu.MenuItems[menu] == null) Menu.MenuItems.Add(new MenuItem(menu) { Name = menu });
			var menuItem = new MenuItem(item, click, shortcut) { Name = item };
			Menu.MenuItems[menu].MenuItems.Add(menuItem);
			return menuItem;
		}

		// Closes when a script calls system.close(), and hands Builder's compiler messages to the CppEditors of their files.
		void tick(object sender, EventArgs e)
		{
			if (bClose && !InterpreterOnServer.I.bRun) Close();
			GlobalVariablesOfBuilder.objMutex.WaitOne();
			foreach (var messages in GlobalVariablesOfBuilder.messages)
				foreach (Match message in messages)
					foreach (var cppEditor in cppEditors.Where(c => Path.GetFullPath(c.Text) == Path.GetFullPath(message.Groups["path"].Value.Replace(".t.cpp", ".cpp"))).ToList())
						cppEditor.error(message);
			GlobalVariablesOfBuilder.messages.Clear();
			GlobalVariablesOfBuilder.objMutex.ReleaseMutex();
#if EXPORT
			const string mainWindow = "EXPORT_specifiedMainWindow";
			bool shown = Application.OpenForms.Cast<Form>().Any(f => f.Text == mainWindow);
			if (mainWindow != "EXPORT_" + "specifiedMainWindow" ? mainWindowShown && !shown : !Visible && !InterpreterOnServer.I.bRun) Close();
			mainWindowShown |= shown;
#endif
		}
#if EXPORT
		bool mainWindowShown;
#endif

		string newPath()
		{
			int i = 1;
			while (File.Exists(@"..\..\..\..\..\Script\Untitled" + i + ".xml") || tabs.TabPages.ContainsKey(@"..\..\..\..\..\Script\Untitled" + i + ".xml")) ++i;
			return @"..\..\..\..\..\Script\Untitled" + i + ".xml";
		}

		// A script file is a SerializableHashtable: "code", "viewersProperties" and "inputDevicesProperties".
		public void open(string path, SerializableHashtable script = null)
		{
			if (script == null && File.Exists(path)) script = SerializableHashtable.read(path);
			if (script == null) script = new SerializableHashtable();
			var tab = new TabPage(Path.GetFileNameWithoutExtension(path)) { Name = path };
			tab.Controls.Add(new ExtendedRichTextBox
			{
				AcceptsTab = true,
				Dock = DockStyle.Fill,
				Font = new Font("Consolas", 11),
				Text = script.tryGetValue("code", ""),
				WordWrap = false,
				viewersProperties = script.tryGetValue("viewersProperties", new SerializableHashtable()),
				inputDevicesProperties = script.tryGetValue("inputDevicesProperties", new SerializableHashtable()),
			});
			tabs.TabPages.Add(tab);
			tabs.SelectedTab = tab;
			Text = path;
		}

		public void save()
		{
			var rtb = getSelectedRTB();
			if (rtb == null || !UtilityForServer.createDirectory(Text)) return;
			new SerializableHashtable
			{
				{ "code", rtb.Text },
				{ "viewersProperties", rtb.viewersProperties },
				{ "inputDevicesProperties", rtb.inputDevicesProperties },
			}.write(Text);
		}

		public ExtendedRichTextBox getSelectedRTB()
		{
			return tabs.SelectedTab == null ? null : (ExtendedRichTextBox)tabs.SelectedTab.Controls[0];
		}

		// The ID node of the last parse at that place of the selected script.
		public IxverenTree getID(int charIndex)
		{
			var rtb = getSelectedRTB();
			int line = rtb.GetLineFromCharIndex(charIndex), column = charIndex - rtb.GetFirstCharIndexFromLine(line);
			line += 1 + (InterpreterOnServer.I.script ?? rtb.Text).Split('\n').Length - rtb.Text.Split('\n').Length;
			IxverenTree id = null;
			Interpreter.traverse(InterpreterOnServer.I.root, t =>
			{
				if (t.Type == ScriptLexer.ID && t.Line == line && t.CharPositionInLine <= column && column <= t.CharPositionInLine + t.Text.Length) id = t;
			});
			return id;
		}

		IxverenTree callAtCursor()
		{
			var id = getSelectedRTB() == null ? null : getID(getSelectedRTB().SelectionStart);
			return id != null && id.Parent.Type == ScriptLexer.FUNCTION && id.Parent.Parent.Type == ScriptLexer.CALL_function ? (IxverenTree)id.Parent.Parent : null;
		}

		public void run(bool fromTheCursor)
		{
			run(fromTheCursor && getSelectedRTB() != null ? getSelectedRTB().GetLineFromCharIndex(getSelectedRTB().SelectionStart) : -1, -1);
		}

		// Runs the selected script from the line startPoint (or all, -1) until the line stopPoint (or the end, -1).
		void run(int startPoint, int stopPoint)
		{
			var interpreter = InterpreterOnServer.I;
			if (interpreter.bRun || tabs.SelectedTab == null) return;
			buildModules();
			Unmanaged.I.load();
			Viewers.I.properties = getSelectedRTB().viewersProperties;
			InputDevices.I.properties = getSelectedRTB().inputDevicesProperties;
			interpreter.bProfile = profile.Checked;
			if (!interpreter.parse(getSelectedRTB().Text, Text)) return;
			interpreter.startPoint = startPoint;
			interpreter.stopPoint = stopPoint;
			interpreter.bRun = true;
		}

		// Builds again each module whose source or included headers are newer than its library.
		void buildModules()
		{
			while (0 < GlobalVariablesOfBuilder.numberOfThreads) Thread.Sleep(1);
			if (!Directory.Exists(@"..\..\..\..\..\Cpp\modules")) return;
			var analyzer = new AnalyzeIncludeFiles();
			foreach (var file in Directory.GetFiles(@"..\..\..\..\..\Cpp\modules", "*.cpp", SearchOption.AllDirectories).Select(f => f.Replace(@"\/", "/").Replace('/', '\\')))
				if (!file.EndsWith(".t.cpp") && File.GetLastWriteTime(Path.ChangeExtension(file, ".dll")) < analyzer.getLastWriteTime(file))
					new Builder(file, 0, true, true);
			while (0 < GlobalVariablesOfBuilder.numberOfThreads) Thread.Sleep(1);
		}

		public void stop()
		{
			InterpreterOnServer.I.stop();
		}

		// A section: the lines from a section marker (the lexer's SECTION token) to the next one.
		Tuple<int, int> sectionAtCursor(int move = 0)
		{
			var rtb = getSelectedRTB();
			if (rtb == null) return null;
			var tokens = new CommonTokenStream(new ScriptLexer(new ANTLRStringStream(rtb.Text)));
			tokens.Fill();
			var markers = new List<int> { 0 };
			markers.AddRange(tokens.GetTokens().Where(t => t.Type == ScriptLexer.SECTION && 0 < t.Line - 1).Select(t => t.Line - 1));
			markers.Add(rtb.Lines.Length - (rtb.Text.EndsWith("\n") ? 1 : 0));
			int i = markers.FindLastIndex(markers.Count - 2, m => m <= rtb.GetLineFromCharIndex(rtb.SelectionStart)) + move;
			return 0 <= i && i + 1 < markers.Count ? Tuple.Create(markers[i], markers[i + 1]) : null;
		}

		void moveSection(int direction)
		{
			var rtb = getSelectedRTB();
			Tuple<int, int> section = sectionAtCursor(), other = sectionAtCursor(direction);
			if (other == null) return;
			var lines = rtb.Lines.ToList();
			var first = direction < 0 ? other : section;
			var second = direction < 0 ? section : other;
			var moved = lines.GetRange(second.Item1, second.Item2 - second.Item1).Concat(lines.GetRange(first.Item1, first.Item2 - first.Item1));
			lines = lines.Take(first.Item1).Concat(moved).Concat(lines.Skip(second.Item2)).ToList();
			int cursor = rtb.GetLineFromCharIndex(rtb.SelectionStart) + (direction < 0 ? other.Item1 - section.Item1 : other.Item2 - section.Item2);
			rtb.Text = string.Join("\n", lines);
			rtb.SelectionStart = rtb.GetFirstCharIndexFromLine(cursor);
		}

		void commentSection(bool add)
		{
			var rtb = getSelectedRTB();
			var section = sectionAtCursor();
			if (section == null) return;
			var lines = rtb.Lines;
			int cursor = rtb.SelectionStart;
			for (int i = section.Item1; i < section.Item2; ++i)
			{
				if (add && !lines[i].TrimStart().StartsWith("%%")) lines[i] = "//" + lines[i];
				if (!add && lines[i].TrimStart().StartsWith("//")) lines[i] = lines[i].Remove(lines[i].IndexOf("//"), 2);
			}
			rtb.Text = string.Join("\n", lines);
			rtb.SelectionStart = Math.Min(cursor, rtb.TextLength);
		}

		// Opens the module files of the function called under the cursor, or a new one that holds the template.
		public void menuEditCppCode_Click(object sender, EventArgs e)
		{
			var call = callAtCursor();
			if (call == null) return;
			var names = new List<string> { call.functionName };
			names.AddRange(InterpreterOnServer.I.parser.nameSpaces.Select(n => n + "." + call.functionName));
			foreach (var file in names.Select(Interpreter.functionNameToFile))
			{
				var directory = file.Substring(0, file.LastIndexOf('\\') + 1);
				var files = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(file) + "____*.cpp").Where(f => !f.EndsWith(".t.cpp")).ToList() : new List<string>();
				foreach (var f in files) launchCppEditor(directory + Path.GetFileName(f));
				if (0 < files.Count) return;
			}
			launchCppEditor(Interpreter.functionNameToFile(call.functionName) + "____.cpp");
		}

		public void launchCppEditor(string path)
		{
			var cppEditor = cppEditors.FirstOrDefault(c => c.Text == path);
			if (cppEditor == null) cppEditors.Add(new CppEditor(path));
			else cppEditor.Focus();
		}
	}
}
